using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Newtonsoft.Json;
using VRItoMelbetraAAOBridge;
using VRItoMelbetraAAOBridge.JSON;
using VRItoMelbetraAAOBridge.Settings;

namespace VRItoMelbetraAAOBridge
{
	/// <summary>
	/// Interaction logic for EditDisplayProfile.xaml
	/// </summary>
	public partial class EditDisplayProfile : Window
	{
		private Definitions profile = Definitions.Instance;
		private DisplayProfile currentProfile;
		private RPNParser rPars = new RPNParser();

		private CommObject apiComm;
		private DispatcherTimer updateTimer;

		public CultureInfo culture;
		public NumberFormatInfo numberFormat;

		public EditDisplayProfile()
		{
			InitializeComponent();
			this.Loaded += new RoutedEventHandler(EditDisplayProfile_Loaded);
			Closing += this.EditDisplayProfile_Closing;

			updateTimer = new DispatcherTimer();
			updateTimer.Interval = new TimeSpan(0, 0, 0, 0, 500); // Refresh every 500ms
			updateTimer.Tick += new EventHandler(UpdateTimer_Tick);

			culture = new CultureInfo("en-US");
			numberFormat = culture.NumberFormat;
		}

		private void EditDisplayProfile_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			updateTimer.Stop();
		}

		private void EditDisplayProfile_Loaded(object sender, RoutedEventArgs e)
		{
			apiComm = new CommObject();
			apiComm.getvars = new List<SimVar>();
			apiComm.getstringvars = new List<SimStringVar>();

			PopulateCombobox();
			updateTimer.Start();
		}

		private void PopulateCombobox()
		{
			tbDispTL.Text = "";
			tbDispBL.Text = "";
			tbMainDispTp.Text = "";
			tbMainDispBt.Text = "";
			cbProfiles.Items.Clear();
			foreach (DisplayProfile p in profile.GetAllProfiles())
			{
				cbProfiles.Items.Add(p);
			}
		}

		private void cbProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (cbProfiles.SelectedItem != null)
			{
				currentProfile = (DisplayProfile)cbProfiles.SelectedItem;
				// The Right parts are always saved as empty, so the editor works with each line's
				// Left and Right joined together.
				tbDispTL.Text = currentProfile.MainDisplayTopLeft + currentProfile.MainDisplayTopRight;
				tbDispBL.Text = currentProfile.MainDisplayBottomLeft + currentProfile.MainDisplayBottomRight;
				InitDisplayStrings();
			}
		}

		private void bSaveProf_Click(object sender, RoutedEventArgs e)
		{
			DisplayProfile p = new DisplayProfile();
			p.guid = Guid.NewGuid();
			p.description = tbProfName.Text;
			p.MainDisplayTopLeft = tbDispTL.Text;
			p.MainDisplayTopRight = "";
			p.MainDisplayBottomLeft = tbDispBL.Text;
			p.MainDisplayBottomRight = "";
			Definitions.Instance.AddProfile(p);
			profile.WriteXML();
			// Cleared because PopulateCombobox rebuilds the list and the old selection is gone.
			currentProfile = null;
			PopulateCombobox();
		}

		private void bDelProf_Click(object sender, RoutedEventArgs e)
		{
			if (currentProfile != null)
			{
				int valRef = Definitions.Instance.GetNumberOfProfileMappings(currentProfile.guid);
				// Asks only when aircraft mappings still point to the profile; a profile with no
				// mappings is deleted without a question.
				if (valRef == 0 || MessageBox.Show("Profile <" + currentProfile.description + "> is assigned to aircraft.\nReally delete?", "VriBridge", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
				{
					Definitions.Instance.DeleteProfile(currentProfile.guid);
					profile.WriteXML();
					currentProfile = null;
					PopulateCombobox();
				}
			}
		}

		public void InitDisplayStrings()
		{
			// The variable list is rebuilt from scratch so that names deleted from the text stop
			// being polled.
			apiComm = new CommObject();
			apiComm.getvars = new List<SimVar>();
			apiComm.getstringvars = new List<SimStringVar>();

			ParseVariables(tbDispTL.Text);
			ParseVariables(tbDispBL.Text);
		}

		private void UpdateTimer_Tick(object sender, EventArgs e)
		{
			if (ckLive.IsChecked == true)
			{
				HttpWebResponse response = null;
				try
				{
					// The whole variable list is sent as JSON in the query string. Only values
					// whose names match are copied back, so entries the reply leaves out keep
					// their old value.
					HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://" + profile.WebApiIP + ":" + profile.WebApiPort + "/webapi?json=" + JsonConvert.SerializeObject(apiComm));
					req.Method = "GET";
					req.ContentLength = 0;
					
					response = (HttpWebResponse)req.GetResponse();
					if (response != null)
					{
						System.Text.Encoding enc = System.Text.Encoding.ASCII;
						using (StreamReader sr = new StreamReader(response.GetResponseStream(), enc))
						{
							string valStr = sr.ReadToEnd();
							CommObject valObj = JsonConvert.DeserializeObject<CommObject>(valStr);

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
					}
					response.Close();
				}
				catch
				{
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

			// The preview is still evaluated when Live is off, using the last values received.
			try
			{
				string valMainTp = EvalDisplayString(tbDispTL.Text);
				tbMainDispTp.Text = valMainTp;
			}
			catch
			{
			}

			try
			{
				string valMainBt = EvalDisplayString(tbDispBL.Text);
				tbMainDispBt.Text = valMainBt;
			}
			catch
			{
			}
		}

		private string EvalDisplayString(string dispStr)
		{
			if (dispStr == null)
				return "";

			string str = "";

			List<int> newOffset = new List<int>();

			try
			{
				int pos = 0;
				string sString = dispStr;
				// Names are replaced by their values before any '%' is scanned, so templates go to
				// the parser with numbers in them. Numbers always use the invariant culture so
				// that '.' is the decimal point.
				foreach (SimVar sv in apiComm.getvars)
				{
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
					int endPos = sString.IndexOf("%", curPos + 1);

					// After skipping the closing '%', a '%' not followed by '!' or '{' is taken to
					// end the variable part too, so the name spans one more '%'.
					if (sString.Length > endPos + 1 && sString[endPos+1] != '!' && sString[endPos + 1] != '{')
					{
						endPos = sString.IndexOf("%", endPos + 1);
					}
					try
					{
						if (endPos > curPos)
						{
							string varVal = sString.Substring(curPos + 1, endPos - curPos - 1);
							double evVal = rPars.Parse(varVal);

							string formatStr = sString.Substring(endPos + 1);
							if (formatStr.StartsWith("!"))
							{
								int endIdx = formatStr.IndexOf("!", 1);
								string subFormatStr = formatStr.Substring(1, endIdx - 1);

								// Moves endPos past the "!fmt!" suffix (its text plus both '!'),
								// so the next scan and the copied text start after the format.
								endPos += subFormatStr.Length + 2;

								if (subFormatStr.EndsWith("f"))
								{
									try
									{
										string fltFormatStr = subFormatStr.Substring(0, subFormatStr.Length - 1);
										// A leading '+' puts '+' before positive values and a
										// space before zero, so signed fields line up with
										// negative ones.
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

										// With a leading '0' the width comes after that '0' and
										// the whole part is zero-padded. For example "06.2" gives
										// {0,6:000000.00}, so 3.5 comes out as "000003.50".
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
											// Without a leading '0' the whole part is not padded
											// ("###."). A "6.2" form drops its first digit here,
											// so only "x6.2" style specs keep their width.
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


									// The sign is split off before padding so that fill goes
									// between '-' and the digits. With "05d", -42 becomes
									// "-00042". Convert.ToInt32 rounds to the nearest even value,
									// so 2.5 gives 2.
									string outVal = Convert.ToInt32(evVal).ToString("D", this.numberFormat);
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
									string valSF = subFormatStr.Substring(0, subFormatStr.Length - 1);
									if (valSF.Length > 0)
									{
										try
										{
											int valSLen = int.Parse(valSF);

											// "Ns" pads on the left or cuts to exactly N
											// characters. It acts on the expression text between
											// the '%' signs, not on the evaluated number.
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
									// Moves endPos past the whole {if}...{end} block. 5 is the
									// length of "{end}" taken from where ParseIf stops.
									endPos += outIf.endPos + 5;
									// Only an exact 1.0 picks the main branch; any other value, 0
									// included, picks the else branch.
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
					// Each scan position is remembered in newOffset; if one comes up again, the
					// loop is ended rather than left to go round forever.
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

				// When nothing came out of a template that had text, it is handed back with only
				// the values put in, so a bare template still shows.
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
		/// Matches nested {if}/{end} pairs so an inner block cannot close the outer one. Returns
		/// null when the closing {end} is missing.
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
							// Skips "{else}" (6 characters) before taking the else text.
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

		private void AddGetVariable(string scriptStr, string varHeader)
		{
			try
			{
				if (scriptStr != null)
				{
					// A variable runs from its header to the first ')' after it. If no ')' is
					// found, the exception stops the scan for this header.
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

		private void bUpdateProf_Click(object sender, RoutedEventArgs e)
		{
			if (cbProfiles.SelectedItem != null)
			{
				if (currentProfile != null)
				{
					currentProfile.MainDisplayTopLeft = tbDispTL.Text;
					currentProfile.MainDisplayTopRight = "";
					currentProfile.MainDisplayBottomLeft = tbDispBL.Text;
					currentProfile.MainDisplayBottomRight = "";

					// Drops page references to profiles that no longer exist, so deleted profiles
					// do not linger as pages.
					if (currentProfile.Pages != null)
					{
						List<Guid> delPages = new List<Guid>();
						foreach (Guid valRef in currentProfile.Pages)
						{
							bool found = false;
							foreach (DisplayProfile prof in profile.GetAllProfiles())
							{
								if (prof.guid.Equals(valRef))
								{
									found = true;
									break;
								}
							}

							if (found == false)
								delPages.Add(valRef);
						}
						foreach (Guid delPage in delPages)
						{
							currentProfile.Pages.Remove(delPage);
						}
					}
					profile.WriteXML();
					currentProfile = null;
					PopulateCombobox();
				}
			}
		}

		private void bExport_Click(object sender, RoutedEventArgs e)
		{
			ExportDisplayProfiles rp = new ExportDisplayProfiles();
			rp.Owner = this;
			rp.ShowDialog();
		}

		private void bImport_Click(object sender, RoutedEventArgs e)
		{
			ImportDisplayProfiles rp = new ImportDisplayProfiles();
			rp.Owner = this;
			rp.ShowDialog();
		}

		private void bPages_Click(object sender, RoutedEventArgs e)
		{
			ManageDisplayPages rp = new ManageDisplayPages(currentProfile);
			rp.Owner = this;
			rp.ShowDialog();
		}
	}
}
