/*
 * Hands out instances of the screen handler davwdamain by code string and keeps a table of context
 * values. Plain requests share one lazily created instance, while indexed requests use a separate
 * list of instances addressed by 1-based position. Every method that fails reports the error to
 * the session's message object through FillMessageObject, then rethrows it wrapped with the same
 * message and the original as inner exception.
 */
using System;
using System.Web;
using System.Collections;
using Ramco.VW.RT.Web.Core;

namespace davwda 		// This is your activity namespace
{
	public class activity: IActivityEx
	{
		/// <summary>
		/// Activity-level context store. The default Hashtable compares string keys
		/// case-sensitively, and a key that was never set reads back as null.
		/// </summary>
		Hashtable htContextItems = new Hashtable();

		#region Activity Level Implementations
		/// <summary>
		/// Single shared handler served by GetILBO. It stays null until first requested and is set
		/// back to null by DisposeILBO.
		/// </summary>
		davwdamain m_odavwdamain = null;
		/// <summary>
		/// Handlers served by GetILBOEx. Index n (1-based) maps to list position n - 1, independent
		/// of m_odavwdamain.
		/// </summary>
		ArrayList m_odavwdamain_Cyclic = new ArrayList();
		
		public IILBO GetILBO(string sILBOCode)
		{
			try
			{
				switch(sILBOCode)
				{
					case "davwdamain":
						// Lazy creation, so repeated calls return the same instance until
						// DisposeILBO clears it.
						if(m_odavwdamain == null)
						{
							m_odavwdamain=new davwdamain();
						}
						return m_odavwdamain;
						
					default:;
						// This exception is caught by the handler below, so an unknown code is
						// both reported as Act0001 and rethrown.
						throw new Exception("Invalid ILBOCode");
				}
			}
			catch(Exception sysErr)
			{
				FillMessageObject("activity : GetILBO( sILBOCode = \"" + sILBOCode + "\")","Act0001",sysErr.Message);
				throw new Exception(sysErr.Message,sysErr);
			}
		}

		public void DisposeILBO(string sILBOCode)
		{
			try
			{
				switch(sILBOCode)
				{
					case "davwdamain":
						if(m_odavwdamain != null)
						{
						// Only drops the reference; a later GetILBO builds a fresh instance with
						// new controls and context.
						m_odavwdamain = null;
						}
						break;
						
					default:;
						throw new Exception("Invalid ILBOCode");
				}
			}
			catch(Exception sysErr)
			{
				FillMessageObject("activity : DisposeILBO( sILBOCode = \"" + sILBOCode + "\")", "Act0002",sysErr.Message);
				throw new Exception(sysErr.Message,sysErr);
			}
		}

		public IILBO GetILBOEx(string sILBOCode,long lILBOIndex)
		{
			try
			{
				switch(sILBOCode)
				{
					case "davwdamain":
						// For a positive index, at most one handler is appended per call, so the
						// index may be at most Count + 1. With an empty list, index 1 adds one
						// handler and returns position 0. With a list of 1, index 3 adds one
						// (Count 2) and then reads position 2, which throws
						// ArgumentOutOfRangeException, is reported and rethrown.
						if(lILBOIndex>0)
						{
						if(lILBOIndex > m_odavwdamain_Cyclic.Count)
						{
							m_odavwdamain_Cyclic.Add (new davwdamain());
						}
						}
						else
						{
							// Zero or a negative index discards every indexed handler and starts
							// over with a single new one at position 0.
							m_odavwdamain_Cyclic.Clear();
						m_odavwdamain_Cyclic.Add (new davwdamain());
						}
						return (IILBO) m_odavwdamain_Cyclic[ Math.Max((int)lILBOIndex - 1, 0)];

					default:;
						throw new Exception("GetILBOEx : Invalid ILBOCode");
				}
			}
			catch(Exception sysErr)
			{
				FillMessageObject("activity : GetILBOEx( sILBOCode = \"" + sILBOCode + "\")","Act0001",sysErr.Message);
				throw new Exception(sysErr.Message,sysErr);
			}
		}

		public void DisposeILBOEx(string sILBOCode,long lILBOIndex)
		{
			try
			{
				switch(sILBOCode)
				{
					case "davwdamain":
						if(lILBOIndex>0)
						{
						// RemoveAt shifts later handlers down one position, so after removing
						// index 2 the handler formerly at index 3 answers to index 2.
						m_odavwdamain_Cyclic.RemoveAt((int)lILBOIndex - 1);
						}
						else
						{
						m_odavwdamain_Cyclic.Clear();
						}
						break;

					default:;
						throw new Exception("DisposeILBOEx : Invalid ILBOCode");
				}
			}
			catch(Exception sysErr)
			{
				FillMessageObject("activity : DisposeILBOEx( sILBOCode = \"" + sILBOCode + "\")", "Act0002",sysErr.Message);
				throw new Exception(sysErr.Message,sysErr);
			}
		}
		#endregion

		#region Context Level Implementations
			public Object GetContextValue( string sContextName)
			{
				try
				{
					// A null name makes the Hashtable throw ArgumentNullException, which is
					// reported as Act0003.
					return htContextItems[sContextName];
				}
				catch(Exception e)
				{
					FillMessageObject("activity : GetContextValue(sContextName = \"" + sContextName + "\")", "Act0003",e.Message);
					throw new Exception(e.Message, e);
				}
			}

			public void SetContextValue( string sContextName, Object sContextValue)
			{
				try
				{
					// Overwrites any existing value under the same name. Storing null keeps the
					// key but reads back the same as a missing one.
					htContextItems[sContextName] = sContextValue;
				}
				catch(Exception e)
				{
					FillMessageObject("activity : SetContextValue(sContextName = \"" + sContextName + "\", sContextValue = " + sContextValue + ")", "Act0004",e.Message);
					throw new Exception(e.Message, e);
				}
			}
		#endregion

		#region Private Functions
			/// <summary>
			/// Any failure while reporting, such as no current HttpContext or no SessionManager in
			/// the session, is swallowed. This keeps the caller's own rethrow from being replaced
			/// by a reporting error.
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
