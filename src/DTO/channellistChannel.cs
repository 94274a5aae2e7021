using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO
{
	/// <summary>
	/// Zusammenfassung für channellistChannel.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[Serializable()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	public class channellistChannel {
		
		private channellistChannelInitialLetter initialLetterField;
		
		private bool valueField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public channellistChannelInitialLetter initialLetter {
			get {
				return this.initialLetterField;
			}
			set {
				this.initialLetterField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlTextAttribute()]
		public bool Value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}

}
