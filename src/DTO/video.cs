using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO {
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class video {
    private type typeField;
    private information informationField;
    private details detailsField;
    private teaserimagesTeaserimage[] teaserimagesField;
    private videoFormitaet[] formitaetenField;
    private videoCaption captionField;
    private value[] cuepointsField;
    private videoMoreInfos moreInfosField;
    private videoLiveChat liveChatField;
    private string copyrightField;
    public type type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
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
    [System.Xml.Serialization.XmlArrayItemAttribute("teaserimage", IsNullable=false)]
    public teaserimagesTeaserimage[] teaserimages {
        get {
            return this.teaserimagesField;
        }
        set {
            this.teaserimagesField = value;
        }
    }
    [System.Xml.Serialization.XmlArrayItemAttribute("formitaet", IsNullable=false)]
    public videoFormitaet[] formitaeten {
        get {
            return this.formitaetenField;
        }
        set {
            this.formitaetenField = value;
        }
    }
    public videoCaption caption {
        get {
            return this.captionField;
        }
        set {
            this.captionField = value;
        }
    }
    [System.Xml.Serialization.XmlArrayItemAttribute("value", IsNullable=false)]
    public value[] cuepoints {
        get {
            return this.cuepointsField;
        }
        set {
            this.cuepointsField = value;
        }
    }
    public videoMoreInfos moreInfos {
        get {
            return this.moreInfosField;
        }
        set {
            this.moreInfosField = value;
        }
    }
    public videoLiveChat liveChat {
        get {
            return this.liveChatField;
        }
        set {
            this.liveChatField = value;
        }
    }
    public string copyright {
        get {
            return this.copyrightField;
        }
        set {
            this.copyrightField = value;
        }
    }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class videoFormitaet {
    private string basetypeField;
    private videoFormitaetQuality qualityField;
    private string urlField;
    private bool isDownloadField;
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string basetype {
        get {
            return this.basetypeField;
        }
        set {
            this.basetypeField = value;
        }
    }
    public videoFormitaetQuality quality {
        get {
            return this.qualityField;
        }
        set {
            this.qualityField = value;
        }
    }
    [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
    public string url {
        get {
            return this.urlField;
        }
        set {
            this.urlField = value;
        }
    }
    public bool isDownload {
        get {
            return this.isDownloadField;
        }
        set {
            this.isDownloadField = value;
        }
    }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum videoFormitaetQuality {
    low,
    high,
    veryhigh,
    hd,
    OBSOLETE_veryhigh,
    OBSOLETE_veryhigh2,
}
}
