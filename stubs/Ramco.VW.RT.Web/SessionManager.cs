// Stand-in for the VirtualWorks runtime's session manager (Ramco.VW.RT.Web.Core): a context store, and lists of the transfers and messages asked for.
using System;
using System.Collections;

namespace Ramco.VW.RT.Web.Core
{
	public class SessionManager : ISessionManager
	{
		ContextObject m_oContext = new ContextObject();
		DataBroker m_oDataBroker = new DataBroker();
		MessageObject m_oMessage = new MessageObject();

		public IContext GetContextObject()
		{
			return m_oContext;
		}

		public IDataBroker GetDataBroker()
		{
			return m_oDataBroker;
		}

		public IScreenObjectLauncher GetScreenObjectLauncher()
		{
			return null;
		}

		public IMessage GetMessageObject()
		{
			return m_oMessage;
		}

		public Object GetAuthorizedInfoObject()
		{
			return null;
		}

		public IServiceExecutor GetServiceExecutor()
		{
			return null;
		}
	}

	public class ContextObject : IContext, IReportManager
	{
		Hashtable htContextItems = new Hashtable();

		public Object GetContextValue(string sContextName)
		{
			return htContextItems[sContextName];
		}

		public void SetContextValue(string sContextName, Object sContextValue)
		{
			htContextItems[sContextName] = sContextValue;
		}
	}

	public class DataBroker : IDataBroker
	{
		// each transfer as "IN davwda/davwdamain"
		public ArrayList alTransfers = new ArrayList();

		public void Transfer(TransferDirection eDirection, string sActivityName, string sILBOCode)
		{
			alTransfers.Add(eDirection + " " + sActivityName + "/" + sILBOCode);
		}
	}

	public class MessageObject : IMessage
	{
		// each message as { number, text, method }
		public ArrayList alMessages = new ArrayList();

		public void AddMessage(string sErrNumber, string sErrMessage, string sMethod, string sSource, string sSeverity)
		{
			alMessages.Add(new string[] { sErrNumber, sErrMessage, sMethod });
		}
	}
}
