using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO
{
	/// <summary>
	/// Zusammenfassung für context.
	/// </summary>
	[XmlRoot(Namespace="", IsNullable=false)]
	[Serializable()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	public class context {
		
		private string contextLinkField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
		public string contextLink {
			get {
				return this.contextLinkField;
			}
			set {
				this.contextLinkField = value;
			}
		}
	}

}
