// Stand-in for the VirtualWorks runtime's controls (Ramco.VW.RT.Web.Controls): an Edit keeps one value a view and renders it as XML.
using System;
using System.Xml;
using System.Collections;
using Ramco.VW.RT.Web.Core;

namespace Ramco.VW.RT.Web.Controls
{
	public enum ControlType
	{
		HIDDEN
	}

	public enum RenderType
	{
		FIRST
	}

	public class Edit : IControl
	{
		string m_sControlID;
		ControlType m_eControlType;
		ArrayList alViews = new ArrayList();
		Hashtable htViewValues = new Hashtable();

		public void SetIdentity(string sControlID, ControlType eControlType)
		{
			m_sControlID = sControlID;
			m_eControlType = eControlType;
		}

		public void AddView(string sViewName, bool bVisible, string sDataType, string sFormat, string sDefault)
		{
			alViews.Add(sViewName);
			htViewValues[sViewName] = string.Empty;
		}

		public void Clear()
		{
			foreach(string sViewName in alViews)
			{
				htViewValues[sViewName] = string.Empty;
			}
		}

		public void SetControlValue(string sViewName, string sValue, long nInstance = 0)
		{
			htViewValues[sViewName] = sValue;
		}

		public string GetControlValue(string sViewName)
		{
			return (string) htViewValues[sViewName];
		}

		// nodeControlInfo is <c n="VIEWNAME">VALUE</c>, as RenderAsXML writes it
		public void UpdateControlData(XmlNode nodeControlInfo)
		{
			htViewValues[nodeControlInfo.Attributes["n"].Value] = nodeControlInfo.InnerText;
		}

		public void RenderAsXML(RenderType eRenderType, XmlElement xmlElemControlInfo)
		{
			foreach(string sViewName in alViews)
			{
				XmlElement xmlElemView = xmlElemControlInfo.OwnerDocument.CreateElement("c");
				xmlElemView.SetAttribute("n", sViewName);
				xmlElemView.InnerText = (string) htViewValues[sViewName];
				xmlElemControlInfo.AppendChild(xmlElemView);
			}
		}
	}
}
