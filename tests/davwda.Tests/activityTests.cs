/*
 * Exercises the davwda activity and its davwdamain screen. The constructor builds an HTTP context
 * with an in-process session that holds a fresh SessionManager, makes that context current, and
 * gets the screen; xUnit builds a new instance for each test, so every test starts with a new
 * activity, screen and message list. The tests drive the screen through its interface calls, then
 * read results back through Edit controls, context values and the stub's public lists of transfers
 * and messages. Failure cases expect a thrown Exception and check message 0, the first one
 * recorded in that test.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Web.SessionState;
using Ramco.VW.RT.Web.Core;
using Ramco.VW.RT.Web.Controls;
using Xunit;

namespace davwda.Tests
{
	// Each test runs as the runtime runs the activity: in a request whose session holds the SessionManager.
	public class activityTests
	{
		SessionManager m_oSessionManager = new SessionManager();
		/// <summary>
		/// This field is held as the concrete MessageObject so the tests can read alMessages.
		/// </summary>
		MessageObject m_oMessageObject;
		activity m_oActivity = new activity();
		IILBO m_oILBO;

		public activityTests()
		{
			HttpContext oHttpContext = new HttpContext(new HttpRequest("davwda_davwdamain.htm", "http://localhost/ilrt/davwda_davwdamain.htm", string.Empty), new HttpResponse(new StringWriter()));
			HttpSessionStateContainer oSession = new HttpSessionStateContainer("davwda", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
			SessionStateUtility.AddHttpSessionStateToContext(oHttpContext, oSession);
			oHttpContext.Session["SessionManager"] = m_oSessionManager;
			m_oMessageObject = (MessageObject) m_oSessionManager.GetMessageObject();
			// The context is made current before GetILBO, so the screen is created inside this
			// request.
			HttpContext.Current = oHttpContext;
			m_oILBO = m_oActivity.GetILBO("davwdamain");
		}

		#region Activity
		[Fact]
		public void GetILBOKeepsOneScreenUntilDisposed()
		{
			// The same code gives back the same screen object until DisposeILBO; after that, a new
			// object comes back.
			Assert.Same(m_oILBO, m_oActivity.GetILBO("davwdamain"));
			IContext oContext = (IContext) m_oILBO;
			Assert.Equal("EAMDA", oContext.GetContextValue("ICT_COMPONENTNAME"));
			Assert.Equal("davwda", oContext.GetContextValue("ICT_ACTIVITYNAME"));
			Assert.Equal("davwdamain", oContext.GetContextValue("ICT_ILBOCODE"));
			m_oActivity.DisposeILBO("davwdamain");
			Assert.NotSame(m_oILBO, m_oActivity.GetILBO("davwdamain"));

			// An unknown screen code throws and records message Act0001, Invalid ILBOCode.
			Assert.Throws<Exception>(() => m_oActivity.GetILBO("davwdaother"));
			string[] asMessage = (string[]) m_oMessageObject.alMessages[0];
			Assert.Equal("Act0001", asMessage[0]);
			Assert.Equal("Invalid ILBOCode", asMessage[1]);
		}

		[Fact]
		public void GetILBOExKeepsOneScreenAnIndex()
		{
			// Each index keeps its own screen. The test asserts that disposing index 0 also drops
			// the index-1 screen, and that index 0 then gives the same object as index 1.
			IILBO oFirst = m_oActivity.GetILBOEx("davwdamain", 1);
			IILBO oSecond = m_oActivity.GetILBOEx("davwdamain", 2);
			Assert.NotSame(oFirst, oSecond);
			Assert.Same(oFirst, m_oActivity.GetILBOEx("davwdamain", 1));
			m_oActivity.DisposeILBOEx("davwdamain", 0);
			Assert.NotSame(oFirst, m_oActivity.GetILBOEx("davwdamain", 1));

			IILBO oZero = m_oActivity.GetILBOEx("davwdamain", 0);
			Assert.NotNull(oZero);
			Assert.Same(oZero, m_oActivity.GetILBOEx("davwdamain", 1));
		}
		#endregion

		#region Screen
		[Fact]
		public void LaunchDataOfItsLinkFillsTheScreen()
		{
			Assert.True(m_oILBO.PreProcess1());
			// Link 334624 is the one the launcher uses. The values set under link 334625 must not
			// reach the controls, as the checks at the end confirm.
			m_oILBO.SetDataItem("334624", "csou", 0, "2");
			string[] asDataItems = { "hdnaction", "hdncompkey", "hdntrantype", "hdntrncode" };
			foreach(string sDataItem in asDataItems)
			{
				m_oILBO.SetDataItem("334624", sDataItem, 0, sDataItem + "-value");
				m_oILBO.SetDataItem("334625", sDataItem, 0, "other link");
			}
			Assert.True(m_oILBO.PreProcess2());
			Assert.True(m_oILBO.PreProcess3());

			// After the three preprocess steps, two IN transfers for davwda/davwdamain are
			// expected.
			Assert.Equal(new object[] { "IN davwda/davwdamain", "IN davwda/davwdamain" }, ((DataBroker) m_oSessionManager.GetDataBroker()).alTransfers.ToArray());
			Assert.Equal("2", ((IContext) m_oILBO).GetContextValue("ICT_LAUNCHINGOU"));
			foreach(string sDataItem in asDataItems)
			{
				// The control ID is "hdn" plus the data item name, so data item hdnaction maps to
				// control hdnhdnaction, whose single view has the same name.
				Assert.Equal(sDataItem + "-value", ((Edit) m_oILBO.GetControl("hdn" + sDataItem)).GetControlValue("hdn" + sDataItem));
			}
		}

		[Fact]
		public void GetScreenDataRendersTheScreen()
		{
			IContext oContext = (IContext) m_oILBO;
			// These context values come out as attributes of the ii element.
			oContext.SetContextValue("ICT_FOCUSCONTROL", "hdnhdnaction");
			oContext.SetContextValue("ICT_ILBOHSP", "10");
			oContext.SetContextValue("ICT_ILBOVSP", "20");
			m_oILBO.SetDataItem("334624", "hdnaction", 0, "VIEW");
			XmlElement xmlElemScreen = new XmlDocument().CreateElement("s");
			m_oILBO.GetScreenData("", xmlElemScreen);

			XmlElement xmlElemILBOInfo = (XmlElement) xmlElemScreen.SelectSingleNode("ii");
			Assert.Equal("0", xmlElemILBOInfo.GetAttribute("dst"));
			Assert.Equal("NOTHELP", xmlElemILBOInfo.GetAttribute("ttype"));
			Assert.Equal("hdnhdnaction", xmlElemILBOInfo.GetAttribute("fc"));
			Assert.Equal("10", xmlElemILBOInfo.GetAttribute("ihsp"));
			Assert.Equal("20", xmlElemILBOInfo.GetAttribute("ivsp"));
			// Rendering resets both scroll positions to "0" in the screen's context.
			Assert.Equal("0", oContext.GetContextValue("ICT_ILBOHSP"));
			Assert.Equal("0", oContext.GetContextValue("ICT_ILBOVSP"));
			Assert.NotNull(xmlElemScreen.SelectSingleNode("dti"));
			// ci lists the four hidden controls in this order, and only the one that was set has a
			// value.
			Assert.Equal("<ci><c n=\"hdnhdnaction\">VIEW</c><c n=\"hdnhdncompkey\"></c><c n=\"hdnhdntrantype\"></c><c n=\"hdnhdntrncode\"></c></ci>", xmlElemScreen.SelectSingleNode("ci").OuterXml);
			Assert.Equal("0", m_oSessionManager.GetContextObject().GetContextValue("SCT_SETPAGE_STATUS"));

			// Only the empty tab name renders; "tab1" throws and records ILBO0016.
			Assert.Throws<Exception>(() => m_oILBO.GetScreenData("tab1", new XmlDocument().CreateElement("s")));
			Assert.Equal("ILBO0016", ((string[]) m_oMessageObject.alMessages[0])[0]);
		}

		[Fact]
		public void GetScreenDataAfterAHelpTaskRendersAHelpScreen()
		{
			IContext oSessionContext = m_oSessionManager.GetContextObject();
			// After a HELP task, with a parent screen set, ii reports ttype HELP, and rendering
			// clears the session's last task type to "".
			oSessionContext.SetContextValue("SCT_LASTTASK_TYPE", "HELP");
			((IContext) m_oILBO).SetContextValue("ICT_PARENTILBO", "davwdaparent");
			XmlElement xmlElemScreen = new XmlDocument().CreateElement("s");
			m_oILBO.GetScreenData("", xmlElemScreen);

			Assert.Equal("HELP", ((XmlElement) xmlElemScreen.SelectSingleNode("ii")).GetAttribute("ttype"));
			Assert.Equal("", oSessionContext.GetContextValue("SCT_LASTTASK_TYPE"));
		}

		[Fact]
		public void UpdateScreenDataTakesThePostedScreen()
		{
			XmlDocument xmlDocPosted = new XmlDocument();
			// The root's fc, ihsp and ivsp attributes go into the screen's context, and each c
			// element under dti sets the view named by its n attribute.
			xmlDocPosted.LoadXml("<s fc=\"hdnhdncompkey\" ihsp=\"5\" ivsp=\"6\"><dti><c n=\"hdnhdnaction\">VIEW</c><c n=\"hdntxtcsou\">2</c></dti></s>");
			m_oILBO.UpdateScreenData("", xmlDocPosted.DocumentElement);
			IContext oContext = (IContext) m_oILBO;
			Assert.Equal("hdnhdncompkey", oContext.GetContextValue("ICT_FOCUSCONTROL"));
			Assert.Equal("5", oContext.GetContextValue("ICT_ILBOHSP"));
			Assert.Equal("6", oContext.GetContextValue("ICT_ILBOVSP"));
			Assert.Equal("VIEW", ((Edit) m_oILBO.GetControl("hdnhdnaction")).GetControlValue("hdnhdnaction"));
			Assert.Equal("2", ((Edit) m_oILBO.GetControl("hdntxtcsou")).GetControlValue("hdntxtcsou"));

			m_oILBO.SetDataItem("334624", "hdntrncode", 0, "PO-0001");
			XmlElement xmlElemScreen = new XmlDocument().CreateElement("s");
			m_oILBO.GetScreenData("", xmlElemScreen);
			IILBO oPostedILBO = m_oActivity.GetILBOEx("davwdamain", 1);
			// This is a round trip: the ci output of one screen, posted into the index-1 screen,
			// restores the same values, so UpdateScreenData accepts ci as well as dti.
			xmlDocPosted.LoadXml("<s fc=\"\" ihsp=\"0\" ivsp=\"0\">" + xmlElemScreen.SelectSingleNode("ci").OuterXml + "</s>");
			oPostedILBO.UpdateScreenData("", xmlDocPosted.DocumentElement);
			Assert.Equal("VIEW", ((Edit) oPostedILBO.GetControl("hdnhdnaction")).GetControlValue("hdnhdnaction"));
			Assert.Equal("PO-0001", ((Edit) oPostedILBO.GetControl("hdnhdntrncode")).GetControlValue("hdnhdntrncode"));

			xmlDocPosted.LoadXml("<s fc=\"\" ihsp=\"0\" ivsp=\"0\"><dti><c n=\"rvwrt_lctxt_ou\">2</c></dti></s>");
			// Posting rvwrt_lctxt_ou throws with ILBO0010, Invalid ControlID, although GetControl
			// finds that control in the test below.
			Assert.Throws<Exception>(() => m_oILBO.UpdateScreenData("", xmlDocPosted.DocumentElement));
			string[] asMessage = (string[]) m_oMessageObject.alMessages[0];
			Assert.Equal("ILBO0010", asMessage[0]);
			Assert.Equal("Invalid ControlID", asMessage[1]);
		}

		[Fact]
		public void ContextGoesThroughItsControlsOrItsStore()
		{
			IContext oContext = (IContext) m_oILBO;
			// These three context names are backed by controls: setting the context value writes
			// the control's view, and reading the context returns it.
			string[,] asContextControls = { { "ICT_PARENTOU", "rvwrt_cctxt_ou" }, { "ICT_PARENTCOMPONENT", "rvwrt_cctxt_component" }, { "ICT_LAUNCHINGOU", "rvwrt_lctxt_ou" } };
			for(int iIndex = 0; iIndex < asContextControls.GetLength(0); iIndex++)
			{
				oContext.SetContextValue(asContextControls[iIndex, 0], "OU" + iIndex);
				Assert.Equal("OU" + iIndex, ((Edit) m_oILBO.GetControl(asContextControls[iIndex, 1])).GetControlValue(asContextControls[iIndex, 1]));
				Assert.Equal("OU" + iIndex, oContext.GetContextValue(asContextControls[iIndex, 0]));
			}
			// ICT_ACTIVE_TAB is kept separately by the screen and by the activity, so setting tab2
			// on the activity leaves tab1 on the screen.
			oContext.SetContextValue("ICT_ACTIVE_TAB", "tab1");
			Assert.Equal("tab1", oContext.GetContextValue("ICT_ACTIVE_TAB"));
			m_oActivity.SetContextValue("ICT_ACTIVE_TAB", "tab2");
			Assert.Equal("tab2", m_oActivity.GetContextValue("ICT_ACTIVE_TAB"));
			Assert.Equal("tab1", oContext.GetContextValue("ICT_ACTIVE_TAB"));
		}

		[Fact]
		public void GetControlFindsEachControlAndResetControlsEmptiesThem()
		{
			string[] asControlIDs = { "hdnhdnaction", "hdnhdncompkey", "hdnhdntrantype", "hdnhdntrncode", "hdntxtcsou", "rvwrt_cctxt_component", "rvwrt_cctxt_ou", "rvwrt_lctxt_ou" };
			foreach(string sControlID in asControlIDs)
			{
				((Edit) m_oILBO.GetControl(sControlID.ToUpper())).SetControlValue(sControlID, sControlID);
			}
			m_oILBO.ResetControls();
			foreach(string sControlID in asControlIDs)
			{
				// ResetControls empties only the controls whose IDs start with hdn; the rvwrt and
				// other controls keep their values.
				Assert.Equal(sControlID.StartsWith("hdn") ? string.Empty : sControlID, ((Edit) m_oILBO.GetControl(sControlID)).GetControlValue(sControlID));
			}

			// An unknown control ID throws and records ILBO0004.
			Assert.Throws<Exception>(() => m_oILBO.GetControl("txtother"));
			Assert.Equal("ILBO0004", ((string[]) m_oMessageObject.alMessages[0])[0]);
		}

		[Fact]
		public void PerformTaskAndTaskDataAndDisplayURL()
		{
			string sTargetURL;
			// This control and event give true with an empty target URL.
			Assert.True(m_oILBO.PerformTask("hdnhdnaction", "click", string.Empty, out sTargetURL));
			Assert.Equal(string.Empty, sTargetURL);
			XmlElement xmlElemScreen = new XmlDocument().CreateElement("s");
			m_oILBO.GetTaskData("", "davwdatask", xmlElemScreen);
			Assert.NotNull(xmlElemScreen.SelectSingleNode("ci"));
			Assert.Equal("davwda_davwdamain.htm", m_oILBO.GetDisplayURL(""));

			// As with GetScreenData, only the empty tab name is accepted; "tab1" throws and
			// records ILBO0018.
			Assert.Throws<Exception>(() => m_oILBO.GetDisplayURL("tab1"));
			Assert.Equal("ILBO0018", ((string[]) m_oMessageObject.alMessages[0])[0]);
		}
		#endregion
	}
}
