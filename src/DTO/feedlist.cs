using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO
{
	/// <summary>
	/// Zusammenfassung für feedlist.
	/// </summary>
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
	[Serializable()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	public class feedlist {
		
		private value[] valueField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("value")]
		public value[] value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}

}
