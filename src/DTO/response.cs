using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO
{
	/// <summary>
	/// Zusammenfassung für response.
	/// </summary>
	[XmlRoot(Namespace="", IsNullable=false)]
	[Serializable()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	public class response {

		private status statusField;

		private object itemField;

		private ItemChoiceType itemElementNameField;

		/// <remarks/>
		public status status {
			get {
				return this.statusField;
			}
			set {
				this.statusField = value;
			}                       
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("mceUpdate", typeof(int))]
		[System.Xml.Serialization.XmlElementAttribute("suggestlist", typeof(suggestlist))]
		[System.Xml.Serialization.XmlElementAttribute("channellist", typeof(channellist))]
		[System.Xml.Serialization.XmlElementAttribute("imageseries", typeof(imageseries))]
		[System.Xml.Serialization.XmlElementAttribute("interactive", typeof(interactive))]
		[System.Xml.Serialization.XmlElementAttribute("ivwUrls", typeof(ivwUrls))]
		[System.Xml.Serialization.XmlElementAttribute("mainnavigation", typeof(mainnavigation))]
		[System.Xml.Serialization.XmlElementAttribute("page", typeof(page))]
		[System.Xml.Serialization.XmlElementAttribute("session", typeof(string))]
		[System.Xml.Serialization.XmlElementAttribute("skindetails", typeof(skindetails))]
		[System.Xml.Serialization.XmlElementAttribute("teaserlist", typeof(teaserlist))]
		[System.Xml.Serialization.XmlElementAttribute("video", typeof(video))]
		[System.Xml.Serialization.XmlElementAttribute("feedlist", typeof(feedlist))]
		[System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
		[System.Xml.Serialization.XmlElementAttribute("configuration", typeof(configuration))]
		public object Item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
			}
		}

		/// <remarks/>
		[XmlIgnoreAttribute()]
		public ItemChoiceType ItemElementName {
			get {
				return this.itemElementNameField;
			}
			set {
				this.itemElementNameField = value;
			}
		}
	}
}
