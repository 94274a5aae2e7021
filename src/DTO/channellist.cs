using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO
{
	/// <summary>
	/// Zusammenfassung für channellist.
	/// </summary>
    [XmlRootAttribute(Namespace="", IsNullable=false)]
	[Serializable()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	public class channellist {
		
		private channellistChannel[] channelField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("channel")]
		public channellistChannel[] channel {
			get {
				return this.channelField;
			}
			set {
				this.channelField = value;
			}
		}
	}

}
