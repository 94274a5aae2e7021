using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO
{
	/// <summary>
	/// Zusammenfassung für information.
	/// </summary>
	[XmlRootAttribute(Namespace="", IsNullable=false)]
	[Serializable()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	public class information {
		
		private string titleField;
		
		private string shortTitleField;
		
		private string detailField;
		
		/// <remarks/>
		public string title {
			get {
				return this.titleField;
			}
			set {
				this.titleField = value;
			}
		}
		
		/// <remarks/>
		public string shortTitle {
			get {
				return this.shortTitleField;
			}
			set {
				this.shortTitleField = value;
			}
		}
		
		/// <remarks/>
		public string detail {
			get {
				return this.detailField;
			}
			set {
				this.detailField = value;
			}
		}
	}
}
