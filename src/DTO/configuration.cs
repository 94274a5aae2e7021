using System;
using System.Xml.Serialization;


namespace LandeRa.Code.DTO
{
    /// <summary>
    /// Zusammenfassung für configuration.
    /// </summary>
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    [Serializable()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	public class configuration {
		
		private value[] systemField;
		
		private value[] dictionaryField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlArrayItemAttribute("value", IsNullable=false)]
		public value[] system {
			get {
				return this.systemField;
			}
			set {
				this.systemField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlArrayItemAttribute("value", IsNullable=false)]
		public value[] dictionary {
			get {
				return this.dictionaryField;
			}
			set {
				this.dictionaryField = value;
			}
		}
	}

}
