/*
 * Turns display strings into panel text, and the calls must run in this order. InitDisplayStrings
 * scans the strings for variable names and builds a fresh request from them. UpdateValues fetches
 * their values from the WebAPI into that same request. EvalDisplayString then substitutes the
 * stored values and evaluates and formats the %expression% segments. The static SendRequest also
 * carries other callers' requests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using VRItoMelbetraAAOBridge.JSON;
using VRItoMelbetraAAOBridge.Settings;

namespace VRItoMelbetraAAOBridge
{
	/// <summary>
	/// Evaluates display strings: the variables they name are asked from the WebAPI, put in,
	/// and the RPN parts between '%' signs are evaluated and formatted. Used by the profile
	/// editor's preview and by the panel's display.
	/// </summary>
	public class DisplayStringEvaluator
	{
		private RPNParser rPars = new RPNParser();
		/// <summary>
		/// Request sent by UpdateValues; its getvars and getstringvars lists also hold the values
		/// EvalDisplayString substitutes, so they are both the question and the answer store.
		/// </summary>
		private CommObject apiComm;

		public NumberFormatInfo numberFormat = new CultureInfo("en-US").NumberFormat;

		public DisplayStringEvaluator()
		{
			InitDisplayStrings();
		}

		/// <summary>
		/// Replaces apiComm wholesale, so every value fetched for earlier strings is dropped until
		/// the next UpdateValues; with no arguments, as the constructor calls it, both lists start
		/// empty.
		/// </summary>
		public void InitDisplayStrings(params string[] dispStrs)
		{
			apiComm = new CommObject();
			apiComm.getvars = new List<SimVar>();
			apiComm.getstringvars = new List<SimStringVar>();

			foreach (string dispStr in dispStrs)
			{
				ParseVariables(dispStr);
			}
		}

		/// <summary>
		/// Sends one CommObject to the WebAPI and returns its answer, or null when the request
		/// fails.
		/// </summary>
		public static CommObject SendRequest(CommObject comm)
		{
			HttpWebResponse response = null;
			try
			{
				Definitions profile = Definitions.Instance;
				// The whole object is sent as JSON in the query string.
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://" + profile.WebApiIP + ":" + profile.WebApiPort + "/webapi?json=" + JsonConvert.SerializeObject(comm));
				req.Method = "GET";
				req.ContentLength = 0;

				response = (HttpWebResponse)req.GetResponse();
				System.Text.Encoding enc = System.Text.Encoding.ASCII;
				using (StreamReader sr = new StreamReader(response.GetResponseStream(), enc))
				{
					string valStr = sr.ReadToEnd();
					return JsonConvert.DeserializeObject<CommObject>(valStr);
				}
			}
			catch
			{
				// Any failure ends up here as null, such as an unreachable host, a non-success
				// HTTP status or a reply that is not valid JSON.
				return null;
			}
			finally
			{
				if (response != null)
				{
					try
					{
						response.Close();
					}
					catch
					{
					}
				}

			}
		}

		/// <summary>
		/// Asks the WebAPI for the current variables. Only values whose names match are copied
		/// back, so entries the reply leaves out, or a failed request, keep their old value.
		/// </summary>
		public void UpdateValues()
		{
			// If the reply lacks getvars or getstringvars, its foreach throws and the empty catch
			// stops the copy there, keeping whatever was already copied.
			try
			{
				CommObject valObj = SendRequest(apiComm);
				if (valObj == null)
					return;

				foreach (SimVar sv in valObj.getvars)
				{
					foreach (SimVar rsv in apiComm.getvars)
					{
						if (sv.var.Equals(rsv.var))
						{
							rsv.value = sv.value;
							break;
						}
					}
				}

				foreach (SimStringVar ssv in valObj.getstringvars)
				{
					foreach (SimStringVar rssv in apiComm.getstringvars)
					{
						if (ssv.var.Equals(rssv.var))
						{
							rssv.value = ssv.value;
							break;
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns "" for null and "ERR" when an error escapes the segment loop; text outside %…%
		/// segments is copied unchanged.
		/// </summary>
		public string EvalDisplayString(string dispStr)
		{
			if (dispStr == null)
				return "";

			string str = "";

			// Each '%' position reached after a segment is recorded; reaching one twice ends the
			// loop, so a segment that does not advance cannot loop forever.
			List<int> newOffset = new List<int>();

			try
			{
				int pos = 0;
				string sString = dispStr;
				foreach (SimVar sv in apiComm.getvars)
				{
					// Plain text replacement: the name is swapped for its value wherever it
					// appears, before any '%' is looked at.
					sString = sString.Replace(sv.var, sv.value.ToString(CultureInfo.InvariantCulture));
				}

				foreach (SimStringVar ssv in apiComm.getstringvars)
				{
					sString = sString.Replace(ssv.var, ssv.value);
				}

				int curPos = sString.IndexOf("%");
				while (curPos >= 0)
				{
					if (curPos > pos)
					{
						str += sString.Substring(pos, curPos - pos);
					}
					// A closing '%' not followed by '!' or '{' is taken as part of the expression
					// and the next '%' ends it, so in "%7 2 %%!1d!" the expression is "7 2 %".
					int endPos = sString.IndexOf("%", curPos + 1);

					if (sString.Length > endPos + 1 && sString[endPos+1] != '!' && sString[endPos + 1] != '{')
					{
						endPos = sString.IndexOf("%", endPos + 1);
					}
					try
					{
						if (endPos > curPos)
						{
							string varVal = sString.Substring(curPos + 1, endPos - curPos - 1);
							// If Parse throws, the catch below skips setting pos, so the raw %…%
							// text is later copied out with the following literal text.
							double evVal = rPars.Parse(varVal);

							string formatStr = sString.Substring(endPos + 1);
							if (formatStr.StartsWith("!"))
							{
								int endIdx = formatStr.IndexOf("!", 1);
								string subFormatStr = formatStr.Substring(1, endIdx - 1);

								endPos += subFormatStr.Length + 2;

								if (subFormatStr.EndsWith("f"))
								{
									try
									{
										string fltFormatStr = subFormatStr.Substring(0, subFormatStr.Length - 1);
										if (fltFormatStr.StartsWith("+") == true)
										{
											if (evVal > 0)
											{
												str += "+";
											}
											else if (evVal == 0)
											{
												str += " ";
											}
											fltFormatStr = fltFormatStr.Substring(1);
										}

										// A leading '0' asks for zero fill: "05.2" becomes
										// "{0,5:00000.00}", so 3.14159 prints as "00003.14".
										if ((fltFormatStr.Length >= 2) && (fltFormatStr[0] == '0') && !(fltFormatStr[1] == '.'))
										{
											fltFormatStr = fltFormatStr.Substring(1);

											string[] outMainText = fltFormatStr.Split('.');
											if (outMainText.Length == 2)
											{
												string outFormat = "{0," + outMainText[0] + ":";
												for (int idx = 0; idx < int.Parse(outMainText[0]); idx++)
												{
													outFormat += "0";
												}
												outFormat += ".";
												for (int idx = 0; idx < int.Parse(outMainText[1]); idx++)
												{
													outFormat += "0";
												}
												outFormat += "}";

												str += string.Format(this.numberFormat, outFormat, evVal);
											}
										}
										else
										{
											// Space or other fill drops its first character: "
											// 6.2" becomes "{0,6:###.00}", so 0.5 prints as "
											// .50", without a leading zero.
											if (fltFormatStr[1] != '.')
												fltFormatStr = fltFormatStr.Substring(1);

											string[] outMainText = fltFormatStr.Split('.');
											if (outMainText.Length == 2)
											{
												string outFormat = "{0," + outMainText[0] + ":###.";
												for (int idx = 0; idx < int.Parse(outMainText[1]); idx++)
												{
													outFormat += "0";
												}
												outFormat += "}";

												str += string.Format(this.numberFormat, outFormat, evVal);
											}
										}
									}
									catch
									{
									}
								}
								else if (subFormatStr.EndsWith("d"))
								{
									string valDF = subFormatStr.Substring(0, subFormatStr.Length - 1);
									string valFill = "";
									int valLen = 0;

									try
									{
										if (valDF.StartsWith("+") == true)
										{
											if (evVal > 0)
											{
												str += "+";
											}
											else if (evVal == 0)
											{
												str += " ";
											}
											valDF = valDF.Substring(1);
										}

										if (valDF.StartsWith("0"))
										{
											valFill = "0";
											valLen = int.Parse(valDF.Substring(1));
										}
										else if (valDF.StartsWith(" "))
										{
											valFill = " ";
											valLen = int.Parse(valDF.Substring(1));
										}
									}
									catch
									{
									}


									// Convert.ToInt32 rounds to the nearest integer with halves
									// going to the even one, so 2.5 shows as 2 and 3.5 as 4.
									string outVal = Convert.ToInt32(evVal).ToString("D", this.numberFormat);
									// The sign is written before padding so fill goes between it
									// and the digits: -7 with "03d" gives "-007".
									if (outVal.StartsWith("-"))
									{
										str += "-";
										outVal = outVal.Substring(1);
									}
									while (outVal.Length < valLen)
									{
										outVal = valFill + outVal;
									}
									str += outVal;
								}
								else if (subFormatStr.EndsWith("s"))
								{
									// Shows the expression text itself, not the evaluated number,
									// space-padded on the left or cut to its first N characters:
									// "ABC" with "5s" gives "  ABC".
									string valSF = subFormatStr.Substring(0, subFormatStr.Length - 1);
									if (valSF.Length > 0)
									{
										try
										{
											int valSLen = int.Parse(valSF);

											while (varVal.Length < valSLen)
											{
												varVal = " " + varVal;
											}

											if (varVal.Length > valSLen)
											{
												varVal = varVal.Substring(0, valSLen);
											}
										}
										catch
										{
										}
									}
									str += varVal;
								}
							}
							else if (formatStr.StartsWith("{if}"))
							{
								ParsedIf outIf = ParseIf(formatStr);
								if (outIf != null)
								{
									// outIf.endPos indexes "{end}" in formatStr, which starts one
									// past endPos; adding it plus 5 puts endPos on the final '}'
									// of "{end}".
									endPos += outIf.endPos + 5;
									// Only exactly 1.0 selects the main branch; any other value
									// selects the else text, which is null and so gives "" when
									// there is no {else}.
									if (evVal == 1.0)
									{
										str += EvalDisplayString(outIf.mainString);
									}
									else
									{
										str += EvalDisplayString(outIf.elseString);
									}
								}
							}
						}
						pos = endPos + 1;
					}
					catch
					{
					}
					curPos = sString.IndexOf("%", endPos + 1);

					if (!newOffset.Contains(curPos))
					{
						newOffset.Add(curPos);
					}
					else
					{
						curPos = -1;
					}
				}

				if (pos < sString.Length)
				{
					str += sString.Substring(pos);
				}

				// Nothing was produced, as when "%A B%" has no format tail and adds no text, so
				// the substituted string is returned as it stands.
				if (str.Length == 0)
				{
					return sString;
				}
				return str;
			}
			catch
			{
				str = "ERR";
			}
			return str;
		}

		/// <summary>
		/// Counts nesting over brace tokens: "{i" opens, "{end}" closes, "{el" counts only at level
		/// 1. "{if}A{else}B{end}" gives mainString "A", elseString "B", endPos 12; with no matching
		/// "{end}" it returns null.
		/// </summary>
		private ParsedIf ParseIf(string ifstr)
		{
			ParsedIf outIf = new ParsedIf();

			int openIf = 0;
			int totLen = ifstr.Length;

			for (int cPos = 0; cPos < totLen; cPos++)
			{
				if (ifstr[cPos] == '{')
				{
					if ((cPos < totLen) && (ifstr[cPos + 1] == 'i'))
					{
						openIf++;
					}

					if ((cPos < totLen - 3) && (ifstr[cPos + 1] == 'e') && (ifstr[cPos + 2] == 'n') && (ifstr[cPos + 3] == 'd') && (ifstr[cPos + 4] == '}'))
					{
						openIf--;
					}

					if ((cPos < totLen - 3) && (ifstr[cPos + 1] == 'e') && (ifstr[cPos + 2] == 'l') && (openIf == 1))
					{
						outIf.mainString = ifstr.Substring(4, cPos - 4);
						outIf.elsePos = cPos;
					}

					if (openIf == 0)
					{
						if (outIf.mainString == null)
						{
							outIf.mainString = ifstr.Substring(4, cPos - 4);
						}
						else
						{
							outIf.elseString = ifstr.Substring(outIf.elsePos + 6, cPos - outIf.elsePos - 6);
						}
						outIf.endPos = cPos;
						return outIf;
					}
				}
			}
			return null;
		}

		private void ParseVariables(string scriptStr)
		{
			if (scriptStr == null)
				return;

			foreach (string val in Definitions.varGetHeaders)
			{
				AddGetVariable(scriptStr, val);
			}
		}

		/// <summary>
		/// Each variable runs from a header to the first ')' after it; if none follows, Substring
		/// throws and the catch ends the scan for this header, keeping the variables already added.
		/// </summary>
		private void AddGetVariable(string scriptStr, string varHeader)
		{
			try
			{
				if (scriptStr != null)
				{
					int varpos = scriptStr.IndexOf(varHeader);
					while (varpos >= 0)
					{
						int endpos = scriptStr.IndexOf(")", varpos);
						string valStr = scriptStr.Substring(varpos, endpos - varpos + 1);

						SimVar val = new SimVar();
						val.var = valStr;

						apiComm.AddVar(val);

						varpos = scriptStr.IndexOf(varHeader, endpos);
					}
				}
			}
			catch
			{
			}
		}
	}
}
