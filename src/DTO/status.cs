using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO
{
	/// <summary>
	/// Zusammenfassung für status.
	/// </summary>
	[XmlRoot(Namespace="", IsNullable=false)]
	[Serializable()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	public class status {
		
		private statusStatuscode statuscodeField;
		
		private string debuginfoField;
		
		/// <remarks/>
		public statusStatuscode statuscode {
			get {
				return this.statuscodeField;
			}
			set {
				this.statuscodeField = value;
			}
		}
		
		/// <remarks/>
		public string debuginfo {
			get {
				return this.debuginfoField;
			}
			set {
				this.debuginfoField = value;
			}
		}
	}
}
