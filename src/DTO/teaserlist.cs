using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO {
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class teaserlist {
    private int batchField;
    private bool batchSpecifiedField;
    private teaserlistSearchResult searchResultField;
    private teaser[] teaserField;
    public int batch {
        get {
            return this.batchField;
        }
        set {
            this.batchField = value;
        }
    }
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool batchSpecified {
        get {
            return this.batchSpecifiedField;
        }
        set {
            this.batchSpecifiedField = value;
        }
    }
    public teaserlistSearchResult searchResult {
        get {
            return this.searchResultField;
        }
        set {
            this.searchResultField = value;
        }
    }
    [System.Xml.Serialization.XmlElementAttribute("teaser")]
    public teaser[] teaser {
        get {
            return this.teaserField;
        }
        set {
            this.teaserField = value;
        }
    }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class teaserlistSearchResult {
    private int batchField;
    public int batch {
        get {
            return this.batchField;
        }
        set {
            this.batchField = value;
        }
    }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class teaser {
    private type typeField;
    private teaserimagesTeaserimage[] teaserimagesField;
    private information informationField;
    private details detailsField;
    public type type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
    [System.Xml.Serialization.XmlArrayItemAttribute("teaserimage", IsNullable=false)]
    public teaserimagesTeaserimage[] teaserimages {
        get {
            return this.teaserimagesField;
        }
        set {
            this.teaserimagesField = value;
        }
    }
    public information information {
        get {
            return this.informationField;
        }
        set {
            this.informationField = value;
        }
    }
    public details details {
        get {
            return this.detailsField;
        }
        set {
            this.detailsField = value;
        }
    }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class details {
    private string assetIdField;
    private string originChannelIdField;
    private string originChannelTitleField;
    private string otherChannelsField;
    private string lengthField;
    private string airtimeField;
    private string timetoliveField;
    private string memberField;
    private int numberOfChannelTeasersField;
    private bool hasCaptionField;
    private bool hasHDField;
    public string assetId {
        get {
            return this.assetIdField;
        }
        set {
            this.assetIdField = value;
        }
    }
    public string originChannelId {
        get {
            return this.originChannelIdField;
        }
        set {
            this.originChannelIdField = value;
        }
    }
    public string originChannelTitle {
        get {
            return this.originChannelTitleField;
        }
        set {
            this.originChannelTitleField = value;
        }
    }
    public string otherChannels {
        get {
            return this.otherChannelsField;
        }
        set {
            this.otherChannelsField = value;
        }
    }
    public string length {
        get {
            return this.lengthField;
        }
        set {
            this.lengthField = value;
        }
    }
    public string airtime {
        get {
            return this.airtimeField;
        }
        set {
            this.airtimeField = value;
        }
    }
    public string timetolive {
        get {
            return this.timetoliveField;
        }
        set {
            this.timetoliveField = value;
        }
    }
    public string member {
        get {
            return this.memberField;
        }
        set {
            this.memberField = value;
        }
    }
    public int numberOfChannelTeasers {
        get {
            return this.numberOfChannelTeasersField;
        }
        set {
            this.numberOfChannelTeasersField = value;
        }
    }
    public bool hasCaption {
        get {
            return this.hasCaptionField;
        }
        set {
            this.hasCaptionField = value;
        }
    }
    public bool hasHD {
        get {
            return this.hasHDField;
        }
        set {
            this.hasHDField = value;
        }
    }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum type {
    video,
    livevideo,
    imageseries_informativ,
    imageseries_emotional,
    imageseries_informativaudio,
    imageseries_emotionalaudio,
    sendung,
    rubrik,
    thema,
    topthema,
}
}
