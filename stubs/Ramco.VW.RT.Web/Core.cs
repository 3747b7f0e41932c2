// Stand-in for the VirtualWorks runtime (Ramco.VW.RT.Web.Core): the interfaces that davwda calls, written from its calls.
using System;
using System.Xml;

namespace Ramco.VW.RT.Web.Core
{
	public enum TransferDirection
	{
		IN
	}

	public interface IContext
	{
		Object GetContextValue(string sContextName);
		void SetContextValue(string sContextName, Object sContextValue);
	}

	public interface IActivityEx : IContext
	{
		IILBO GetILBO(string sILBOCode);
		void DisposeILBO(string sILBOCode);
		IILBO GetILBOEx(string sILBOCode, long lILBOIndex);
		void DisposeILBOEx(string sILBOCode, long lILBOIndex);
	}

	public interface IILBO
	{
		void ResetControls();
		IControl GetControl(string sControlID);
		string GetDataItem(string sLinkID, string sDataItemName, long nInstance);
		long GetDataItemInstances(string sLinkID, string sDataItemName);
		void SetDataItem(string sLinkID, string sDataItemName, long nInstance, string sValue);
		IGlobalVariable GetVariable(string sVariable);
		bool PerformTask(string sControlID, string sEventName, string sEventDetails, out string sTargetURL);
		void UpdateScreenData(string sTabName, XmlNode nodeScreenInfo);
		bool PreProcess1();
		bool PreProcess2();
		bool PreProcess3();
		void GetScreenData(string sTabName, XmlNode nodeScreenInfo);
		void GetTaskData(string sTabName, string sTaskName, XmlNode nodeScreenInfo);
		string GetDisplayURL(string sTabName);
	}

	public interface IControl
	{
	}

	public interface IGlobalVariable
	{
	}

	public interface IScreenObjectLauncher
	{
	}

	public interface IReportManager
	{
	}

	public interface IServiceExecutor
	{
	}

	public interface IAuthorizedActivitiesAndOULists
	{
	}

	public interface IDataBroker
	{
		void Transfer(TransferDirection eDirection, string sActivityName, string sILBOCode);
	}

	public interface IMessage
	{
		void AddMessage(string sErrNumber, string sErrMessage, string sMethod, string sSource, string sSeverity);
	}

	public interface ISessionManager
	{
		IContext GetContextObject();
		IDataBroker GetDataBroker();
		IScreenObjectLauncher GetScreenObjectLauncher();
		IMessage GetMessageObject();
		Object GetAuthorizedInfoObject();
		IServiceExecutor GetServiceExecutor();
	}
}
