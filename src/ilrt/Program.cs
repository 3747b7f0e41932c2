// Does the VirtualWorks runtime's part for one request: opens the davwdamain screen with the launching screen's data, takes a posted screen, and prints the screen rendered.
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using Ramco.VW.RT.Web.Core;

namespace ilrt
{
	/// <summary>
	/// Derives from MarshalByRefObject so that ApplicationHost.CreateApplicationHost can create the
	/// instance in the new ASP.NET application domain and hand back a proxy, which means Run
	/// executes inside that domain.
	/// </summary>
	public class Program : MarshalByRefObject
	{
		static int Main(string[] args)
		{
			// the web folder is src/ilrt, the folder above bin; the component's files sit beside it in src/EAMDA
			string sWebFolder = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Program).Assembly.Location));
			// CreateApplicationHost makes an application domain with the virtual path /ilrt rooted
			// at sWebFolder and looks for this assembly in that folder's bin.
			Program oHost = (Program) ApplicationHost.CreateApplicationHost(typeof(Program), "/ilrt", sWebFolder);
			// The posted screen is read from standard input only when input is redirected;
			// otherwise the empty string makes Run skip the posted-screen branch, and Run's 0 or 1
			// becomes the process exit code.
			return oHost.Run(args, Console.IsInputRedirected ? Console.In.ReadToEnd() : string.Empty);
		}

		public int Run(string[] args, string sPostedScreen)
		{
			// The response of this worker request goes to Console.Out, and the request and its
			// session are set up before the activity is created, as the tests also do.
			HttpContext.Current = new HttpContext(new SimpleWorkerRequest("davwda_davwdamain.htm", string.Empty, Console.Out));
			SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("ilrt", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
			SessionManager oSessionManager = new SessionManager();
			// The same SessionManager object is read back after the work to print the transfers
			// and messages it collected.
			HttpContext.Current.Session["SessionManager"] = oSessionManager;
			int iExitCode = 0;

			try
			{
				// The order is PreProcess1, then the launch data items under link 334624, then
				// PreProcess2 and PreProcess3; for example, the argument csou=2 sets data item
				// csou to "2", which the tests show comes out as ICT_LAUNCHINGOU.
				IILBO oILBO = new davwda.activity().GetILBO("davwdamain");
				oILBO.PreProcess1();
				foreach(string sArgument in args)
				{
					// The limit of 2 keeps any further '=' in the value, so a=b=c gives name a and
					// value b=c; an argument with no '=' gives one element, so reading [1] throws
					// and the run ends as failed with exit code 1.
					string[] asNameValue = sArgument.Split(new char[] { '=' }, 2);
					oILBO.SetDataItem("334624", asNameValue[0], 0, asNameValue[1]);
				}
				oILBO.PreProcess2();
				oILBO.PreProcess3();

				// Input that is only whitespace counts as no posted screen.
				if(sPostedScreen.Trim() != string.Empty)
				{
					XmlDocument xmlDocPosted = new XmlDocument();
					xmlDocPosted.LoadXml(sPostedScreen);
					// The posted values go in before PerformTask runs the task of the control
					// named by the root's fc attribute; a false result is turned into an exception
					// and so into exit code 1.
					oILBO.UpdateScreenData(string.Empty, xmlDocPosted.DocumentElement);
					string sTargetURL;
					if(!oILBO.PerformTask(xmlDocPosted.DocumentElement.GetAttribute("fc"), string.Empty, string.Empty, out sTargetURL))
						throw new Exception("PerformTask failed");
				}

				XmlDocument xmlDocScreen = new XmlDocument();
				XmlElement xmlElemScreen = xmlDocScreen.CreateElement("s");
				xmlDocScreen.AppendChild(xmlElemScreen);
				oILBO.GetScreenData(string.Empty, xmlElemScreen);
				// Output order: display URL, the rendered screen under an s root, the launching
				// OU, then one line per transfer.
				Console.WriteLine(oILBO.GetDisplayURL(string.Empty));
				Console.WriteLine(xmlElemScreen.OuterXml);
				Console.WriteLine("ICT_LAUNCHINGOU: " + ((IContext) oILBO).GetContextValue("ICT_LAUNCHINGOU"));
				foreach(string sTransfer in ((DataBroker) oSessionManager.GetDataBroker()).alTransfers)
				{
					Console.WriteLine("transfer: " + sTransfer);
				}
			}
			catch(Exception e)
			{
				Console.WriteLine("failed: " + e.Message);
				iExitCode = 1;
			}

			// Messages are printed after the try/catch, so they appear on success and on failure
			// alike.
			foreach(string[] asMessage in ((MessageObject) oSessionManager.GetMessageObject()).alMessages)
			{
				Console.WriteLine("message: " + string.Join(" ", asMessage));
			}
			return iExitCode;
		}
	}
}
