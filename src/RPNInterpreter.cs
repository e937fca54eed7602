/*
 * Evaluates a postfix (RPN) expression held in a string and returns a double. Parse splits the
 * string into tokens on spaces and tabs, stacks them with the first token on top, resets the value
 * stack and assignment list, and hands them to evalrpn, which handles one token and then calls
 * itself for the rest. Numbers are pushed, operators pop operands and push a result, if{ ... }
 * els{ ... } blocks are chosen by a popped value, s and l tokens save and load numbered registers,
 * and (> tokens record assignments. Any exception makes Parse return 0 and records the input in
 * errStrs, unknown tokens go to errorOps, and registers and both lists last across calls on one
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace VRItoMelbetraAAOBridge
{
    public class ParsedIf
    {
        public int endPos;
        public int elsePos;
        public string mainString;
        public string elseString;
    }

    /// <summary>
    /// Pairs a whole (&gt; token, prefix included, with the value VarAssign popped for it.
    /// </summary>
    public class RPNAssignment
    {
        public string varEvtId;
        public double value;
        public RPNAssignment(string varEvtId, double value)
        {
            this.varEvtId = varEvtId;
            this.value = value;
        }

    }

    public class RPNParser
    {
        /// <summary>
        /// Only spaces and tabs separate tokens; a newline stays inside a token.
        /// </summary>
        char[] sp = { ' ', '\t' };

        Stack<double> dblStack;
        private List<RPNAssignment> assiList;
        private List<string> errorOps;
        private List<string> errStrs;

        const double degToRadFactor = Math.PI / 180;
        const double radToDegFactor = 180 / Math.PI;
        const double twoPi = 2 * Math.PI;
        /// <summary>
        /// Fifty slots, reached as s0..s49 and l0..l49. Parse never clears them, so a value saved
        /// in one call can be loaded in a later one; an index outside 0..49 throws and Parse
        /// returns 0.
        /// </summary>
        double[] registers;

        public RPNParser()
        {
            errorOps = new List<String>();
            errStrs = new List<string>();
            registers = new double[50];
        }

        public double Parse(string rpnString)
        {
            double result = 0;
            string localString = rpnString == null ? "" : rpnString;
            try
            {
                // Spacing the braces splits joined text: "1 if{2}" becomes "1 if{ 2 }", giving the
                // tokens 1, if{, 2 and }.
                localString = localString.Replace("{", "{ ");
                localString = localString.Replace("}", " }");
                string[] parts = localString.Split(sp ,StringSplitOptions.RemoveEmptyEntries);
                // Stack<string> pushes items in enumeration order, so reversing first leaves the
                // first token on top and tokens pop from left to right.
                Array.Reverse(parts);
                var stack = new Stack<string>(parts);
                dblStack = new Stack<double>();
                assiList = new List<RPNAssignment>();
                evalrpn(stack);
                // The result is the top value left after evaluation; an empty stack gives 0, and
                // values below the top are ignored.
                if(dblStack.Count > 0)
                    result = dblStack.Pop();

            }
            catch
            {
                // Each failing expression is stored once; result stays 0 because it is assigned
                // only after evalrpn returns.
                if (!errStrs.Contains(rpnString))
                {
                    errStrs.Add(rpnString);
                }
            }
            return result;
        }

        
        /// <summary>
        /// Handles the top token and then recurses on the rest, so each token adds one call. A "}"
        /// returns without recursing: inside an if{ or els{ body this ends the body and control
        /// goes back to the if{ branch, which carries on with the tokens after the block; with no
        /// enclosing block, evaluation stops and the remaining tokens are ignored.
        /// </summary>
        void evalrpn(Stack<string> tks)
        {
            if (tks.Count == 0)
                return;


            // get top element

            string op = tks.Pop().Replace(',', '.');
            if (op == "}")
                return;
            // determine the element type

            double newNumber = 0;
            // The number test comes first, with the invariant culture and NumberStyles.Float, so
            // "-5" and "1e3" are numbers while a lone "-" falls through to subtraction.
            if(double.TryParse(op, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out newNumber))
            {
                dblStack.Push(newNumber);
            }
            else if (op == "+")
            {
                AddStack();
            }
            else if (op == "-")
            {
                SubStack();
            }
            else if (op == "/")
            {
                DivStack();
            }
            else if (op == "*")
            {
                MultStack();
            }
            else if (op == "mod" || op == "%")
            {
                ModuloStack();
            }
            else if (op == "++")
            {
                IncStack();
            }
            else if (op == "--")
            {
                DecStack();
            }
            else if (op == "==")
            {
                EqualStack();
            }
            else if (op == "!=")
            {
                NotEqualStack();
            }
            else if (op == ">=")
            {
                GTEqualStack();
            }
            else if (op == "<=")
            {
                LTEqualStack();
            }
            else if (op == ">")
            {
                GreaterStack();
            }
            else if (op == "<")
            {
                LesserStack();
            }
            else if (op == "&")
            {
                BitAndStack();
            }
            else if (op == "|")
            {
                BitOrStack();
            }
            else if (op == "^")
            {
                BitXOrStack();
            }
            else if (op == "~")
            {
                BitNotStack();
            }
            else if (op == ">>")
            {
                ShiftRightStack();
            }
            else if (op == "<<")
            {
                ShiftLeftStack();
            }
            else if (op == "and" || op == "&&")
            {
                AndStack();
            }
            else if (op == "or" || op == "||")
            {
                OrStack();
            }
            else if (op == "not" || op == "!")
            {
                NotStack();
            }
            else if (op == "int")
            {
                // "int" and "flr" both floor, so "-2.5 int" gives -3, not -2.
                FloorStack();
            }
            else if (op == "flr")
            {
                FloorStack();
            }
            else if (op == "rng")
            {
                RangeStack();
            }
            else if (op == "cos")
            {
                CosStack();
            }
           else if (op == "lg")
            {
                Log10Stack();
            }
            else if (op == "sin")
            {
                SinStack();
            }
            else if (op == "acos")
            {
                AcosStack();
            }
            else if (op == "ctg")
            {
                CotanStack();
            }
           else if (op == "ln")
            {
                LogNatStack();
            }
            else if (op == "sqr")
            {
                SqrStack();
            }
            else if (op == "asin")
            {
                AsinStack();
            }
            else if (op == "eps")
            {
                EpsStack();
            }
            else if (op == "log")
            {
                LogStack();
            }
           else if (op == "sqrt")
            {
                SqrtStack();
            }
            else if (op == "atg2")
            {
                Atan2Stack();
            }
            else if (op == "exp")
            {
                ExpStack();
            }
           else if (op == "tg")
            {
                TangentStack();
            }
            else if (op == "atg")
            {
                ArcTangentStack();
            }
            else if (op == "ceil")
            {
                CeilStack();
            }
            else if (op == "pow")
            {
                PowStack();
            }
            else if (op == "div")
            {
                IntDivStack();
            }
            else if (op == "max")
            {
                MaxStack();
            }
            else if (op == "min")
            {
                MinStack();
            }
           else if (op == "near")
            {
                NearStack();
            }
           else if (op == "dnor" || op == "d360" || op == "rDeg")
            {
                DNorStack();
            }
            else if (op == "ddiff")
            {
                HeadingDiffStack();
            }
            else if (op == "rddg")
            {
                RddgStack();
            }
            else if (op == "dgrd")
            {
                DgrdStack();
            }
            else if (op == "rnor")
            {
                RnorStack();
            }
            else if (op == "d")
            {
                DuplicateStack();
            }
            else if (op == "pi")
            {
                dblStack.Push(Math.PI);
            }

            else if (op == "/+/" || op == "abs")
            {
                PositiveStack();
            }
            else if (op == "/-/" || op == "neg")
            {
                NegateStack();
            }
            else if (op.StartsWith("s") && op.Length >= 2)
            {
                StoreRegister(op);
            }
            else if (op.StartsWith("l") && op.Length >= 2)
            {
                LoadRegister(op);
            }
            else if (op.StartsWith("(>"))
            {
                VarAssign(op);
            }
            else if (op == "if{")
            {
                // An empty value stack here throws, and Parse returns 0.
                double tst = dblStack.Pop();
                if (tst != 0)
                {
                    // Any nonzero test runs the body; its closing } returns here, and an els{ that
                    // follows is then skipped by the els{ branch below.
                    evalrpn(tks);
                }
                else
                {
                    // The false path drops tokens up to the first "}" it meets; with no "}" left,
                    // Pop throws and Parse returns 0.
                    string tstStr = tks.Pop();
                    //Scroll to end
                    while (tstStr != "}")
                        tstStr = tks.Pop();

                    //See if we have an else
                    if (tks.Count > 0)
                    {
                        // With tokens left after the block, the next one is checked for els{; with
                        // none left, "0" is pushed as a token and the recursion below turns it
                        // into a 0 value, so "7 0 if{ 5 }" gives 0, not 7.
                        tstStr = tks.Pop();
                        if (tstStr.Equals("els{"))
                        {
                            evalrpn(tks);
                        }
                        else
                        {
                            // A token that isn't els{ is put back so the recursion at the end of
                            // this method reads it next.
                            tks.Push(tstStr);

                        }
                    }
                    else
                        tks.Push("0");
                }

            }
            else if (op == "els{")
            {
                //Scroll to end
                string tstStr = tks.Pop();
                // Reached after an if{ body has run, or for an els{ on its own; the else body is
                // dropped up to the first "}".
                while (tstStr != "}")
                    tstStr = tks.Pop();

            }
            else
            {
                // Unknown tokens are only recorded, once each, and evaluation goes on without
                // touching the value stack.
                if (!errorOps.Contains(op))
                {
                    errorOps.Add(op);
                }
            }
            evalrpn(tks);
        }




        /// <summary>
        /// Wraps radians into [0, 2π). An infinite input gives NaN.
        /// </summary>
        private void RnorStack()
        {
            // The % first brings any finite value into (-2π, 2π), so each loop below runs at most
            // once.
            double a = dblStack.Pop() % twoPi;
            while (a < 0)
                a += twoPi;

            while (a >= twoPi)
                a -= twoPi;

            dblStack.Push(a);
        }

        private void DgrdStack()
        {
            double a = dblStack.Pop();
            // "180 dgrd" gives π; the trig operators work in radians.
            dblStack.Push(a * degToRadFactor);
        }

        private void RddgStack()
        {
            double a = dblStack.Pop();
            dblStack.Push(a * radToDegFactor);
        }

        private void HeadingDiffStack()
        {
            double a = dblStack.Pop();
            double b = dblStack.Pop();
            // The top value is passed first and the one below it second.
            dblStack.Push(GeoCalc.GetAngleBetween(a,b));
        }

        /// <summary>
        /// "-30 dnor" gives 330 and "720 dnor" gives 0. NaN passes through unchanged, and an
        /// infinite input gives NaN.
        /// </summary>
        private void DNorStack()
        {
            // A tiny negative remainder such as -1e-14 plus 360 rounds to exactly 360, which the
            // second loop turns into 0.
            double a = dblStack.Pop() % 360;
            while (a < 0)
                a += 360;

            while (a >= 360)
                a -= 360;

            dblStack.Push(a);
        }
        private void NearStack()
        {
            //Round Nearest
            double a = dblStack.Pop();
            // Math.Round rounds halves to even by default: "2.5 near" gives 2 and "3.5 near" gives
            // 4.
            dblStack.Push(Math.Round(a));
        }
        private void ArcTangentStack()
        {
            double a = dblStack.Pop();
            dblStack.Push(Math.Atan(a));
        }
        private void TangentStack()
        {
            double a = dblStack.Pop();
            dblStack.Push(Math.Tan(a));
        }
        private void ExpStack()
        {
            double a = dblStack.Pop();
            dblStack.Push(Math.Exp(a));
        }
        private void Atan2Stack()
        {
            //Inverse of Tan, Arc Tangent
            double a = dblStack.Pop();            
            double b = dblStack.Pop();
            // The top value is y and the one below is x: "0 1 atg2" gives Atan2(1, 0) = π/2.
            dblStack.Push(Math.Atan2(a,b));
        }
        private void SqrtStack()
        {
            double a = dblStack.Pop();
            dblStack.Push(Math.Sqrt(a));
        }
        private void LogStack()
        {
            double a = dblStack.Pop();
            double b = dblStack.Pop();
            // Takes the logarithm of the top value in the base below it: "2 8 log" gives 3.
            dblStack.Push(Math.Log(a,b));
        }
        private void EpsStack()
        {
            //lowest doable value
            double a = dblStack.Pop();
            // Adding 1 to the bit pattern gives the next double away from zero, so the result is
            // the gap to it: "1 eps" gives 2^-52, "-1 eps" gives -2^-52, and "0 eps" gives the
            // smallest positive subnormal.
            double d = BitConverter.Int64BitsToDouble( BitConverter.DoubleToInt64Bits(a) + 1) - a;
            dblStack.Push(d);
        }
        private void AsinStack()
        {
            //Inverse of Sin, ArcSin
            double a = dblStack.Pop();
            dblStack.Push(Math.Asin(a));
        }
        private void SqrStack()
        {
            double a = dblStack.Pop();
            dblStack.Push(a * a);
        }
        private void LogNatStack()
        {
            //Natural Logarithmn
            double a =dblStack.Pop();
            dblStack.Push(Math.Log(a));
        }
        private void AcosStack()
        {
            //Inverse of Cos, ArcCos
            double a = dblStack.Pop();
            dblStack.Push(Math.Acos(a));
        }
        private void CotanStack()
        {
            //1 / Tan
            double ang = dblStack.Pop();
            // At 0 the division gives positive infinity rather than an error.
            dblStack.Push(1 / Math.Tan(ang));
        }

        private void CosStack()
        {
            double ang = dblStack.Pop();
            dblStack.Push(Math.Cos(ang));
        }
        private void SinStack()
        {
            double ang = dblStack.Pop();
            dblStack.Push(Math.Sin(ang));
        }

        private void Log10Stack()
        {
            double a = dblStack.Pop();
            // "lg" gives the base-10 logarithm; "ln" goes to LogNatStack.
            dblStack.Push(Math.Log10(a));
        }
        private void RangeStack()
        {
            double a = dblStack.Pop();
            double b = dblStack.Pop();
            double c = dblStack.Pop();
            // Pushes 1 only when a < c < b, with c the deepest of the three: "5 10 0 rng" gives 1
            // (0 < 5 < 10) and "5 0 10 rng" gives 0.
            dblStack.Push(Convert.ToInt32(a < c && c < b));
        }
        private void ShiftRightStack()
        {
            long a = Convert.ToInt64(dblStack.Pop());
            int b = Convert.ToInt32(dblStack.Pop());
            // The top value is shifted by the one below it: "2 8 >>" gives 2. Convert rounds both
            // to whole numbers with halves to even, and for a long only the low six bits of the
            // count are used.
            dblStack.Push(a >> b);
        }
        private void ShiftLeftStack()
        {
            long a = Convert.ToInt64(dblStack.Pop());
            int b = Convert.ToInt32(dblStack.Pop());
            dblStack.Push(a << b);
        }
        private void BitAndStack()
        {
            long a = Convert.ToInt64(dblStack.Pop());
            long b = Convert.ToInt64(dblStack.Pop());
            // Operands are rounded to whole numbers first (2.5 becomes 2, 3.5 becomes 4); a value
            // outside the long range makes Convert throw and Parse return 0.
            dblStack.Push(a & b);
        }
        private void BitOrStack()
        {
            long a = Convert.ToInt64(dblStack.Pop());
            long b = Convert.ToInt64(dblStack.Pop());
            dblStack.Push(a | b);
        }
        private void BitXOrStack()
        {
            long a = Convert.ToInt64(dblStack.Pop());
            long b = Convert.ToInt64(dblStack.Pop());
            dblStack.Push(a ^ b);
        }
        private void BitNotStack()
        {
            long a = Convert.ToInt64(dblStack.Pop());
            // "0 ~" gives -1, since every bit of the 64-bit value is flipped.
            dblStack.Push(~ a);
        }
        private void IncStack()
        {
            double d = dblStack.Pop();
            d++;
            dblStack.Push(d);
        }
        private void DecStack()
        {
            double d = dblStack.Pop();
            d--;
            dblStack.Push(d);
        }
        private void EqualStack()
        {
            double target = dblStack.Pop();
            double test = dblStack.Pop();
            // Equality is exact on doubles, so "0.1 0.2 + 0.3 ==" gives 0.
            dblStack.Push(Convert.ToInt32(target == test));
        }
        private void NotEqualStack()
        {
            double target = dblStack.Pop();
            double test = dblStack.Pop();
            dblStack.Push(Convert.ToInt32(target != test));
        }
        private void GTEqualStack()
        {
            double target = dblStack.Pop();
            double test = dblStack.Pop();
            dblStack.Push(Convert.ToInt32(test >= target));
        }
        private void LTEqualStack()
        {
            double target = dblStack.Pop();
            double test = dblStack.Pop();
            dblStack.Push(Convert.ToInt32(test <= target));
        }
        private void GreaterStack()
        {
            double target = dblStack.Pop();
            double test = dblStack.Pop();
            // Comparisons push 1 or 0, with target the top value and test the one below, so "5 3
            // >" asks 5 > 3 and gives 1.
            dblStack.Push(Convert.ToInt32(test > target));
        }
        private void LesserStack()
        {
            double target = dblStack.Pop();
            double test = dblStack.Pop();
            dblStack.Push(Convert.ToInt32(test < target));
        }
        private void NegateStack()
        {
            double a = dblStack.Pop();
            a *= -1;
            dblStack.Push(a);
        }
        private void StoreRegister(string regName)
        {
            int reg = int.Parse(regName.Substring(1));
            // Peek leaves the value on the stack, so "5 s1" still has 5 on top.
            registers[reg] = dblStack.Peek();
        }
        private void LoadRegister(string regName)
        {
            int reg = int.Parse(regName.Substring(1));
            dblStack.Push(registers[reg]);
        }

        private void VarAssign(string varName)
        {
            double a = dblStack.Pop();
            // The value is taken off the stack: "5 (>A)" leaves the stack one shorter and adds an
            // entry named "(>A)" with value 5.
            assiList.Add(new RPNAssignment(varName, a));
        }

        private void PositiveStack()
        {
            double a = dblStack.Pop();
            if (a < 0)
                a *= -1;

            dblStack.Push(a);
        }
        
        private void AddStack()
        {
            double a = dblStack.Pop();
            double b = 0;
            // With only one value, the missing left operand counts as 0, so "3 +" gives 3.
            if (dblStack.Count > 0)
            {
                b = dblStack.Pop();
            }
            dblStack.Push(b + a);
        }

        private void SubStack()
        {
            double a = dblStack.Pop();
            // "5 3 -" gives 2, and a lone "3 -" gives -3 because the left operand defaults to 0.
            double b = 0;
            if (dblStack.Count > 0)
            {
                 b = dblStack.Pop();
            }
            dblStack.Push(b - a);
        }

        private void MultStack()
        {
            double a = dblStack.Pop();
            double b = dblStack.Pop();
            dblStack.Push(b * a);
        }

        private void DivStack()
        {
            double a = dblStack.Pop();
            double b = dblStack.Pop();
            // A zero divisor pushes 0 instead of infinity or NaN: "6 0 /" gives 0.
            if (a != 0)
                dblStack.Push(b / a);
            else
                dblStack.Push(0);
        }

        private void IntDivStack()
        {
            // Both operands are rounded to int (halves to even) and divided with truncation: "7.6
            // 2 div" gives 4 and "-7 2 div" gives -3. A divisor that rounds to 0 gives 0, so "5
            // 0.4 div" also gives 0.
            int a = Convert.ToInt32(dblStack.Pop());
            int b = Convert.ToInt32(dblStack.Pop());
            if (a != 0)
                dblStack.Push(b / a);
            else
                dblStack.Push(0);
        }

        private void FloorStack()
        {
            double a = dblStack.Pop();
            dblStack.Push(Math.Floor(a));
        }

        private void CeilStack()
        {
            double a = dblStack.Pop();
            dblStack.Push(Math.Ceiling(a));
        }

        private void PowStack()
        {
            //Raise to a power
            double power = dblStack.Pop();
            double a = dblStack.Pop();
            // The value below is raised to the top one: "2 3 pow" gives 8.
            dblStack.Push(Math.Pow(a, power));
        }

        private void ModuloStack()
        {
            // With exactly one value on the whole stack, % truncates instead: "3.7 %" gives 3 and
            // "-3.7 %" gives -3. Otherwise the remainder takes the sign of the dividend: "-7 3 %"
            // gives -1.
            if (dblStack.Count == 1)
            {
                //Trunc Function
                double a = dblStack.Pop();
                dblStack.Push(Math.Truncate(a));
            }
            else
            { 

                double denom = dblStack.Pop();
                double num = dblStack.Pop();
                dblStack.Push(num % denom);
            }
        }

        private void MaxStack()
        {
            double a = dblStack.Pop();
            // A lone value is left as it is; MinStack works the same way.
            if (dblStack.Count > 0)
            {
                double b = dblStack.Pop();
                if (b > a)
                {
                    dblStack.Push(b);
                }
                else
                    dblStack.Push(a);
            }
            else
                dblStack.Push(a);
        }

        private void MinStack()
        {
            double a = dblStack.Pop();
            if (dblStack.Count > 0)
            {
                double b = dblStack.Pop();
                if (b < a)
                {
                    dblStack.Push(b);
                }
                else
                    dblStack.Push(a);
            }
            else
                dblStack.Push(a);
        }

        private void DuplicateStack()
        {
            // Peek throws on an empty stack, which makes Parse return 0.
            dblStack.Push(dblStack.Peek());
        }

        private void AndStack()
        {
            double a = dblStack.Pop();
            double b = dblStack.Pop();
            // Only values above 0 count as true, so a negative operand is false; the result is 1
            // or 0.
            dblStack.Push(Convert.ToDouble(a > 0 && b > 0));
        }

        private void OrStack()
        {
            double a = dblStack.Pop();
            double b = dblStack.Pop();
            dblStack.Push(Convert.ToDouble(a > 0 || b > 0));
        }

        private void NotStack()
        {
            double a = dblStack.Pop();
            // "-1 not" gives 1, since -1 is not above 0.
            dblStack.Push(a > 0 ? 0 : 1);
        }

    }
}
