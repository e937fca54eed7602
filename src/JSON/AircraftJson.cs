/*
 * Plain data classes for buttons, triggers, key events and simulator variables, grouped into one
 * message by CommObject. CommObject's add methods create their lists on first use and turn away
 * duplicates. SimVar and SimStringVar count as equal when their var names match, whatever their
 * values. A variable whose name contains ", String" is stored as a SimStringVar, and every other
 * variable as a numeric SimVar.
 */
#pragma warning disable IDE0130 // Namespace does not match folder structure
using System;
using System.Collections.Generic;

namespace VRItoMelbetraAAOBridge.JSON {
    public class Button
    {
        public int dev { get; set; }
        public int chn { get; set; }
        public int btn { get; set; }
    }

    public class CommObject
    {
        public List<JSON.Button> buttons { get; set; }
        public List<JSON.Trigger> triggers { get; set; }
        public List<JSON.SimVar> getvars { get; set; }
        public List<JSON.SimVar> setvars { get; set; }
        public List<JSON.SimStringVar> getstringvars { get; set; }

        /// <summary>
        /// Returns true only when a new entry was added. A name such as "(A:TITLE, String)" goes to
        /// getstringvars as a fresh SimStringVar with an empty value, so the caller's value is
        /// dropped. Other names go to getvars as the given object itself.
        /// </summary>
        public bool AddVar(JSON.SimVar lv) {
            if (getvars == null) {
                getvars = new List<JSON.SimVar>();
            }
            if (getstringvars == null) {
                getstringvars = new List<JSON.SimStringVar>();
            }
            if (lv.var.Contains(", String")) {
                JSON.SimStringVar x = new JSON.SimStringVar();
                x.var = lv.var;
                x.value = "";
                if (!getstringvars.Contains(x)) {
                    getstringvars.Add(x);
                    return true;
                }
            } else {
                if (!getvars.Contains(lv)) {
                    getvars.Add(lv);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Appends lv to setvars unless an entry with the same var name is already there, and
        /// returns whether it appended.
        /// </summary>
        public bool AddSetVar(JSON.SimVar lv) {
            if (setvars == null) {
                setvars = new List<JSON.SimVar>();
            }
            if (!setvars.Contains(lv)) {
                setvars.Add(lv);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Linear search on the exact var name. Returns 0 when no entry matches, so a missing
        /// variable reads the same as a zero value.
        /// </summary>
        public double GetValue(string varName) {
            foreach (JSON.SimVar sv in getvars) {
                if (sv.var.Equals(varName)) {
                    return sv.value;
                }
            }
            return 0;
        }
    }

    public class KeyEvent
    {
        public int evt { get; set; }
        public Int32 toset { get; set; }
        
        /// <summary>
        /// Compares only evt, so two events that set different toset values still count as equal.
        /// </summary>
        public bool Equals(KeyEvent other) {
            return evt.Equals(other.evt);
        }
    }

    public class SimStringVar : IEquatable<SimStringVar> {
        public string var { get; set; }
        public string value { get; set; }
        /// <summary>
        /// Sums both string lengths plus a fixed 24. For var "ab" and value "xyz" that gives 2 + 3
        /// + 24 = 29.
        /// </summary>
        public int length() {
            return var.Length + value.ToString().Length + 24;
        }
        public bool Equals(SimStringVar other) {
            return var.Equals(other.var);
        }
    }
    public class SimVar : IEquatable<SimVar>
    {
        public string var { get; set; }
        public double value { get; set; }
        
        public bool Equals(SimVar other) {
            return var.Equals(other.var);
        }
    }
    public class Trigger
    {
        public string evt { get; set; }
        public double value { get; set; }
    }
}
