/*
 * Backs one screen with eight Edit controls: five hidden screen fields and three that carry parent
 * and launching context. The constructor registers the views, sets control identities and seeds
 * the handler's own context. UpdateScreenData copies incoming screen XML into the hidden controls,
 * and SetDataItem lets linked data set them. GetScreenData builds the outgoing XML with ii, dti
 * and ci elements plus optional static text. The tab-aware methods accept only the empty tab name
 * and throw "Invalid TabName" otherwise.
 */
using System;
using System.Xml;
using System.Web;
using System.Collections;
using Ramco.VW.RT.Web.Core;
using Ramco.VW.RT.Web.Controls;

namespace davwda
{
	internal class davwdamain:IILBO, IContext
	{
		#region Object Declarations
			/// <summary>
			/// The three rvwrt_ controls hold context values, not screen fields. They get views but
			/// no identity, and GetScreenData does not render them.
			/// </summary>
			Edit m_conrvwrt_cctxt_component		= new Edit(); 
			Edit m_conrvwrt_cctxt_ou		= new Edit(); 
			Edit m_conrvwrt_lctxt_ou		= new Edit(); 
			/// <summary>
			/// Hidden screen fields, each given a HIDDEN identity in InitializeControls.
			/// </summary>
			Edit m_conhdnhdnaction		= new Edit(); 
			Edit m_conhdnhdncompkey		= new Edit(); 
			Edit m_conhdnhdntrantype		= new Edit(); 
			Edit m_conhdnhdntrncode		= new Edit(); 
			Edit m_conhdntxtcsou		= new Edit(); 
			// End of Object Declarations 

			System.Collections.Hashtable htContextItems = new System.Collections.Hashtable(); 
			#endregion
		#region ILBO Level Implementations
			/// <summary>
			/// AddViewInfo runs before InitializeControls and reads the HTTP session, so
			/// construction fails when no SessionManager is in the session. The ICT_ keys go
			/// through this class's SetContextValue and, not being one of the three routed names,
			/// land in htContextItems.
			/// </summary>
			public davwdamain()
			{
				try
				{
					AddViewInfo();
					InitializeControls();
					SetContextValue("ICT_COMPONENTNAME","EAMDA");
					SetContextValue("ICT_COMPONENTDESCRIPTION","Document Attachment");
					SetContextValue("ICT_ACTIVITYNAME","davwda");
					SetContextValue("ICT_ACTIVITYDESCRIPTION","View Attached Document");
					SetContextValue("ICT_ILBOCODE","davwdamain");
					SetContextValue("ICT_ILBODESCRIPTION","View Attached Document");
				}
				catch(Exception e)
				{
					// Inner methods have already reported their own failure, so the constructor
					// only rewraps.
					throw new Exception(e.Message,e);
				}
			}

			/// <summary>
			/// Only the five hidden controls get an identity here; the context controls are left as
			/// constructed.
			/// </summary>
			private void InitializeControls()
			{
				try
				{
					m_conhdnhdnaction.SetIdentity("hdnhdnaction", ControlType.HIDDEN);
					m_conhdnhdncompkey.SetIdentity("hdnhdncompkey", ControlType.HIDDEN);
					m_conhdnhdntrantype.SetIdentity("hdnhdntrantype", ControlType.HIDDEN);
					m_conhdnhdntrncode.SetIdentity("hdnhdntrncode", ControlType.HIDDEN);
					m_conhdntxtcsou.SetIdentity("hdntxtcsou", ControlType.HIDDEN);
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : InitializeControls()", "ILBO0001",e.Message);
					throw new Exception(e.Message,e);
				}
			}

			/// <summary>
			/// Clears the hidden fields and then reapplies their identities. The three context
			/// controls are not cleared, so parent and launching context survive a reset.
			/// </summary>
			public void ResetControls()
			{
				try
				{
					// Reset any object level user variables used. do not reset constructor level variables
					m_conhdnhdnaction.Clear();
					m_conhdnhdncompkey.Clear();
					m_conhdnhdntrantype.Clear();
					m_conhdnhdntrncode.Clear();
					m_conhdntxtcsou.Clear();
					InitializeControls();
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : ResetControls()", "ILBO0002", e.Message);
					throw new Exception(e.Message,e);
				}
			}

			private void AddViewInfo()
			{
				try
				{
					ISessionManager iSessionManager = (ISessionManager) HttpContext.Current.Session["SessionManager"];
					IContext iContext = iSessionManager.GetContextObject();
							// All views refered by this ILBO in same or other ILBOs are defined through this method
							m_conhdnhdnaction.AddView ("hdnhdnaction", true, "char", string.Empty, string.Empty); 
		m_conhdnhdncompkey.AddView ("hdnhdncompkey", true, "char", string.Empty, string.Empty); 
		m_conhdnhdntrantype.AddView ("hdnhdntrantype", true, "char", string.Empty, string.Empty); 
		m_conhdnhdntrncode.AddView ("hdnhdntrncode", true, "char", string.Empty, string.Empty); 
		m_conhdntxtcsou.AddView ("hdntxtcsou", true, "integer", string.Empty, string.Empty); 
		m_conrvwrt_lctxt_ou.AddView ("rvwrt_lctxt_ou", false, "char", string.Empty, string.Empty); 
		m_conrvwrt_cctxt_ou.AddView ("rvwrt_cctxt_ou", false, "char", string.Empty, string.Empty); 
		m_conrvwrt_cctxt_component.AddView ("rvwrt_cctxt_component", false, "char", string.Empty, string.Empty); 

				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : AddViewInfo()", "ILBO0003", e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public IControl GetControl(string sControlID)
			{
				try
				{
					// Lowercasing makes the lookup case-insensitive. A null ID throws
					// NullReferenceException, which is reported as ILBO0004.
					switch(sControlID.ToLower())
					{
						case "hdnhdnaction":
							return m_conhdnhdnaction;
						case "hdnhdncompkey":
							return m_conhdnhdncompkey;
						case "hdnhdntrantype":
							return m_conhdnhdntrantype;
						case "hdnhdntrncode":
							return m_conhdnhdntrncode;
						case "hdntxtcsou":
							return m_conhdntxtcsou;
						case "rvwrt_cctxt_component":
							return m_conrvwrt_cctxt_component;
						case "rvwrt_cctxt_ou":
							return m_conrvwrt_cctxt_ou;
						case "rvwrt_lctxt_ou":
							return m_conrvwrt_lctxt_ou;

						default:;
						throw new Exception("Invalid ControlID");
					}
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : GetControl(sControlID = \"" + sControlID + "\")", "ILBO0004", e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public string GetDataItem(string sLinkID, string sDataItemName, long nInstance)
			{			
				try
				{
					return string.Empty;
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : GetDataItem(sLinkID = \"" + sLinkID + "\", sDataItemName = \"" + sDataItemName + "\", nInstance = " + nInstance + ")", "ILBO0005",e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public long GetDataItemInstances(string sLinkID, string sDataItemName)
			{
				try
				{
					return 0;
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : GetDataItemInstances(sLinkID = \"" + sLinkID + "\", sDataItemName = \"" + sDataItemName + "\")", "ILBO0006", e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public void SetDataItem(string sLinkID, string sDataItemName, long nInstance, string sValue)
			{
				try
				{
					// Only link "334624" is handled. Other links or data item names are ignored
					// without error, and nInstance is ignored because every value goes to instance
					// 0.
					switch(sLinkID)
					{
						case "334624":
							switch(sDataItemName)
							{
							
								// "csou" is written to the launching-OU context control, not to
								// the hidden hdntxtcsou field, so
								// GetContextValue("ICT_LAUNCHINGOU") later returns it.
								case "csou":
									m_conrvwrt_lctxt_ou.SetControlValue("rvwrt_lctxt_ou",sValue,0);
									break;
								case "hdnaction":
									m_conhdnhdnaction.SetControlValue("hdnhdnaction",sValue,0);
									break;
								case "hdncompkey":
									m_conhdnhdncompkey.SetControlValue("hdnhdncompkey",sValue,0);
									break;
								case "hdntrantype":
									m_conhdnhdntrantype.SetControlValue("hdnhdntrantype",sValue,0);
									break;
								case "hdntrncode":
									m_conhdnhdntrncode.SetControlValue("hdnhdntrncode",sValue,0);
									break;

							}
							break;
						}
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : SetDataItem(sLinkID = \"" + sLinkID + "\", sDataItemName = \"" + sDataItemName + "\", nInstance = " + nInstance + ", sValue = \"" + sValue + "\")", "ILBO0007",e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public IGlobalVariable GetVariable(string sVariable)
			{
				try
				{
					return null;
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : GetVariable(sVariable = \"" + sVariable + "\")", "ILBO0008", e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public bool PerformTask(string sControlID, string sEventName, string sEventDetails, out string sTargetURL)
			{
				sTargetURL = string.Empty;

				try
				{
					ISessionManager iSessionManager = (ISessionManager) HttpContext.Current.Session["SessionManager"];
					IDataBroker iDataBroker = iSessionManager.GetDataBroker();
					IScreenObjectLauncher iScreenObjectLauncher = iSessionManager.GetScreenObjectLauncher();
					IMessage iMessage = iSessionManager.GetMessageObject();
					IReportManager iReportManager = (IReportManager) iSessionManager.GetContextObject();
					IContext iContext = iSessionManager.GetContextObject();
					return true;
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : PerformTask(sControlID = \"" + sControlID + "\",  sEventName = \"" + sEventName + "\", sEventDetails = \"" + sEventDetails + "\")", "ILBO0009", e.Message);
					return false;
				}
			}

			public void UpdateScreenData(string sTabName, XmlNode nodeScreenInfo)
			{
				try
				{
					// The empty tab requires fc, ihsp and ivsp attributes on the node. A missing
					// one gives a NullReferenceException, which is reported as ILBO0010.
					switch(sTabName.ToLower())
						{
						case "":
							SetContextValue("ICT_FOCUSCONTROL", nodeScreenInfo.Attributes["fc"].Value);
							SetContextValue("ICT_ILBOHSP", nodeScreenInfo.Attributes["ihsp"].Value);
							SetContextValue("ICT_ILBOVSP", nodeScreenInfo.Attributes["ivsp"].Value);
							break;				
						default:
							throw new Exception("Invalid TabName");
						}
			
					
					XmlNode nodeChildInfo;
					// The first child lists the data items. Each item's "n" attribute picks one of
					// the five hidden controls.
					XmlNode nodeDataItemInfo = nodeScreenInfo.ChildNodes[0];
					
					for(int iChildIndex = 0; iChildIndex < nodeDataItemInfo.ChildNodes.Count; iChildIndex++ )
						{
						nodeChildInfo = nodeDataItemInfo.ChildNodes[iChildIndex];		
						switch(nodeChildInfo.Attributes["n"].Value)
							{
							case "hdnhdnaction":
								m_conhdnhdnaction.UpdateControlData(nodeChildInfo);
								break;
							case "hdnhdncompkey":
								m_conhdnhdncompkey.UpdateControlData(nodeChildInfo);
								break;
							case "hdnhdntrantype":
								m_conhdnhdntrantype.UpdateControlData(nodeChildInfo);
								break;
							case "hdnhdntrncode":
								m_conhdnhdntrncode.UpdateControlData(nodeChildInfo);
								break;
							case "hdntxtcsou":
								m_conhdntxtcsou.UpdateControlData(nodeChildInfo);
								break;

							default:
								// An unknown name aborts the loop, but controls updated from
								// earlier items keep their new data. The rvwrt_ context controls
								// cannot be updated through this path.
								throw new Exception("Invalid ControlID");
							}
						}
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : UpdateScreenData(sTabName = \"" + sTabName + "\", nodeScreenInfo =\"" + nodeScreenInfo.OuterXml + "\")", "ILBO0010", e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public bool PreProcess1()
			{
				try
				{
						IDataBroker iDataBroker;
						ISessionManager iSessionManager = (ISessionManager) HttpContext.Current.Session["SessionManager"];
						iDataBroker = iSessionManager.GetDataBroker();
						// Asks the session's data broker to transfer in the direction IN for
						// activity davwda and this screen. PreProcess2 makes the same call and
						// differs only in its error code.
						iDataBroker.Transfer(TransferDirection.IN, "davwda", "davwdamain");
					return true;
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : PreProcess1()","ILBO0011",e.Message);
					throw new Exception(e.Message,e);
				}
			}	

			public bool PreProcess2()
			{
				try
				{
						IDataBroker iDataBroker;
						ISessionManager iSessionManager = (ISessionManager) HttpContext.Current.Session["SessionManager"];
						iDataBroker = iSessionManager.GetDataBroker();
						iDataBroker.Transfer(TransferDirection.IN, "davwda", "davwdamain");
					return true;
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : PreProcess2()","ILBO0012",e.Message);
					throw new Exception(e.Message,e);
				}
			}	

			public bool PreProcess3()
			{
					try
					{
						return true;
					}
					catch(Exception e)
					{
						FillMessageObject("davwdamain : PreProcess3()","ILBO0013",e.Message);
						throw new Exception(e.Message,e);
				}
			}		

			public Object GetContextValue( string sContextName)
			{
				try
				{
					// The three parent and launching keys are answered from their controls; every
					// other key comes from htContextItems, with null for an unknown key.
					if(	sContextName != "ICT_PARENTOU" && sContextName != "ICT_PARENTCOMPONENT" && sContextName != "ICT_LAUNCHINGOU")
						return htContextItems[sContextName];
					if(sContextName == "ICT_PARENTCOMPONENT")
						return m_conrvwrt_cctxt_component.GetControlValue("rvwrt_cctxt_component");
					if(sContextName == "ICT_PARENTOU")
						return m_conrvwrt_cctxt_ou.GetControlValue("rvwrt_cctxt_ou");
					if(sContextName == "ICT_LAUNCHINGOU")
						return m_conrvwrt_lctxt_ou.GetControlValue("rvwrt_lctxt_ou");
					return null;
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : GetContextValue(sContextName = \"" + sContextName + "\")", "ILBO0014", e.Message);
					throw new Exception(e.Message, e);
				}
			}
            
			public void SetContextValue( string sContextName, Object sContextValue)
			{
				try
				{
					// The three routed keys cast the value to string, so a non-string value throws
					// InvalidCastException, reported as ILBO0015. A null value passes the cast.
					if(	sContextName != "ICT_PARENTOU" && sContextName != "ICT_PARENTCOMPONENT" && sContextName != "ICT_LAUNCHINGOU")
						htContextItems[sContextName] = sContextValue;
					if(sContextName == "ICT_PARENTCOMPONENT")
						m_conrvwrt_cctxt_component.SetControlValue("rvwrt_cctxt_component",(string)sContextValue);
					if(sContextName == "ICT_PARENTOU")
						m_conrvwrt_cctxt_ou.SetControlValue("rvwrt_cctxt_ou",(string)sContextValue);
					if(sContextName == "ICT_LAUNCHINGOU")
						m_conrvwrt_lctxt_ou.SetControlValue("rvwrt_lctxt_ou",(string)sContextValue);
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : SetContextValue(sContextName = \"" + sContextName + "\", sContextValue = " + sContextValue + ")", "ILBO0015", e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public void GetScreenData(string sTabName, XmlNode nodeScreenInfo)
			{

				try
				{					
					XmlDocument xmlDocParent = nodeScreenInfo.OwnerDocument;
					XmlElement xmlElemILBOInfo;
					XmlElement xmlElemDataItemInfo;
					XmlElement xmlElemControlInfo;
					XmlNode nodeStaticText;
					XmlDocument xmlMLDocument = new XmlDocument();

					ISessionManager iSessionManager = (ISessionManager) HttpContext.Current.Session["SessionManager"];
					IContext iContext = iSessionManager.GetContextObject();
					IAuthorizedActivitiesAndOULists iAuthorizedObject = (IAuthorizedActivitiesAndOULists) iSessionManager.GetAuthorizedInfoObject();
				
		
					// Builds ii, dti and ci as children of nodeScreenInfo in that order. dst is
					// always "0", and the session page status is reset to "0" on every call.
					xmlElemILBOInfo = xmlDocParent.CreateElement("ii");
					nodeScreenInfo.AppendChild(xmlElemILBOInfo);		
					xmlElemILBOInfo.SetAttribute("dst", "0");		
					iContext.SetContextValue("SCT_SETPAGE_STATUS", "0");
	
					if(sTabName == string.Empty)
						{
						xmlElemILBOInfo.SetAttribute("at",(string)GetContextValue("ICT_ACTIVE_TAB"));								
						if((string) iContext.GetContextValue("SCT_LASTTASK_TYPE")=="HELP" && GetContextValue("ICT_PARENTILBO") !=null)
						{
							if(iContext.GetContextValue("ICT_HELPTASK_TYPE") == null)
							{
								SetContextValue("ICT_HELPTASK_TYPE", iContext.GetContextValue("SCT_LASTTASK_TYPE"));
							}
						} 
						if((string) GetContextValue("ICT_HELPTASK_TYPE") == "HELP")
						{
							xmlElemILBOInfo.SetAttribute("ttype","HELP");
							iContext.SetContextValue("SCT_LASTTASK_TYPE","");
						}
						else 
						{
							// Any local value other than "HELP", including null, is replaced with
							// "NOTHELP".
							SetContextValue("ICT_HELPTASK_TYPE", "NOTHELP");
							xmlElemILBOInfo.SetAttribute("ttype","NOTHELP");		
						}
						}

                    xmlElemDataItemInfo = xmlDocParent.CreateElement("dti");
					nodeScreenInfo.AppendChild(xmlElemDataItemInfo);		

					xmlElemControlInfo = xmlDocParent.CreateElement("ci");
					nodeScreenInfo.AppendChild(xmlElemControlInfo);		

		
					switch(sTabName.ToLower())
					{
						
						case "":
							// The scroll positions are sent and then reset to "0", so they are
							// emitted once until UpdateScreenData stores new ones.
							xmlElemILBOInfo.SetAttribute("fc", (string)GetContextValue("ICT_FOCUSCONTROL"));							
							xmlElemILBOInfo.SetAttribute("ihsp", (string)GetContextValue("ICT_ILBOHSP"));							
							SetContextValue("ICT_ILBOHSP", "0");
							xmlElemILBOInfo.SetAttribute("ivsp", (string)GetContextValue("ICT_ILBOVSP"));							
							SetContextValue("ICT_ILBOVSP", "0");
		
							// Four of the five hidden controls are rendered here; hdntxtcsou is
							// not.
							m_conhdnhdnaction.RenderAsXML(RenderType.FIRST, xmlElemControlInfo);
							m_conhdnhdncompkey.RenderAsXML(RenderType.FIRST, xmlElemControlInfo);
							m_conhdnhdntrantype.RenderAsXML(RenderType.FIRST, xmlElemControlInfo);
							m_conhdnhdntrncode.RenderAsXML(RenderType.FIRST, xmlElemControlInfo);

						
							try
							{
								// MapPath resolves the file relative to the current request.
								// Replace is case-sensitive and changes every "ilrt" in the
								// resolved path.
								string sMLPath = HttpContext.Current.Server.MapPath("davwda_davwdamain_ml.xml");
								sMLPath = sMLPath.Replace("ilrt", "EAMDA");
								xmlMLDocument.Load(sMLPath);

								if(xmlMLDocument.DocumentElement != null)
								{
									nodeStaticText = xmlMLDocument.DocumentElement.SelectSingleNode("st");
									// ImportNode copies the node into the response document, since
									// a node owned by another XmlDocument cannot be appended
									// directly. Any failure in this block, such as a missing file
									// or no "st" element, is swallowed, and the screen is sent
									// without static text.
									nodeScreenInfo.AppendChild(nodeScreenInfo.OwnerDocument.ImportNode(nodeStaticText, true));
								}
							}	

							catch(Exception)
							{}
				
							break;
						default:
							throw new Exception("Invalid TabName");
					}						
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : GetScreenData(sTabName = \"" + sTabName + "\", nodeScreenInfo = \"" + nodeScreenInfo.OuterXml + "\")", "ILBO0016", e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public void GetTaskData(string sTabName, string sTaskName, XmlNode nodeScreenInfo)
			{
				try
				{
					ISessionManager iSessionManager = (ISessionManager) HttpContext.Current.Session["SessionManager"];
					IContext iContext = iSessionManager.GetContextObject();
					XmlDocument xmlDocParent = nodeScreenInfo.OwnerDocument;
					XmlElement xmlElemControlInfo;

					// Appends an empty ci element; the empty tab adds nothing to it.
					xmlElemControlInfo = xmlDocParent.CreateElement("ci");
					nodeScreenInfo.AppendChild(xmlElemControlInfo);		
		
					switch(sTabName.ToLower())
					{
	
						case "":
						break;

						
						default:
							throw new Exception("Invalid TabName");
					}						
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : GetTaskData(sTabName = \"" + sTabName + "\", sTaskName = \"" + sTaskName + "\",  nodeScreenInfo = \"" + nodeScreenInfo.OuterXml + "\" )", "ILBO0017", e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public string GetDisplayURL(string sTabName)
			{
				try
				{
					switch(sTabName.ToLower())
						{
						case "":
							// The only page this handler serves, for the empty tab.
							return "davwda_davwdamain.htm";				
						default:
							throw new Exception("Invalid TabName");
						}
				
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : GetDisplayURL(sTabName = \"" + sTabName + "\")", "ILBO0018", e.Message);

					throw new Exception(e.Message, e);
				}
			}    


			private bool ExecuteService(string sServiceName)
			{
				try
				{
					ISessionManager iSessionManager = (ISessionManager) HttpContext.Current.Session["SessionManager"];
					IServiceExecutor iServiceExecutor = iSessionManager.GetServiceExecutor();
					return true;
				}
				catch(Exception e)
				{
					FillMessageObject("davwdamain : ExecuteService(sServiceName = \"" + sServiceName + "\")", "ILBO0019", e.Message);
					throw new Exception(e.Message, e);
				}
			}
			#endregion

			#region Private Functions

			/// <summary>
			/// Same reporting as the activity class: a failure to reach the session or message
			/// object is swallowed so the caller's rethrow stands.
			/// </summary>
			private void FillMessageObject(string sMethod, string sErrNumber, string sErrMessage)
			{
				try
				{
					ISessionManager iSessionManager = (ISessionManager) HttpContext.Current.Session["SessionManager"];
					IMessage iMessage = iSessionManager.GetMessageObject();
					iMessage.AddMessage(sErrNumber, sErrMessage, sMethod, string.Empty, "5");
				}
				catch(Exception)
				{}
			}

			#endregion

	}
}
