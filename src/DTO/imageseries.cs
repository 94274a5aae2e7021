using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO {
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class imageseries {
    private type typeField;
    private information informationField;
    private details detailsField;
    private teaserimagesTeaserimage[] teaserimagesField;
    private imageseriesImage[] imagesField;
    private imageseriesAudio audioField;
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
    [System.Xml.Serialization.XmlArrayItemAttribute("image", IsNullable=false)]
    public imageseriesImage[] images {
        get {
            return this.imagesField;
        }
        set {
            this.imagesField = value;
        }
    }
    public imageseriesAudio audio {
        get {
            return this.audioField;
        }
        set {
            this.audioField = value;
        }
    }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class imageseriesImage {
    private string urlField;
    private string displayDurationField;
    private string descriptionField;
    private string originField;
    private string originDetailsField;
    private string copyrightField;
    [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
    public string url {
        get {
            return this.urlField;
        }
        set {
            this.urlField = value;
        }
    }
    public string displayDuration {
        get {
            return this.displayDurationField;
        }
        set {
            this.displayDurationField = value;
        }
    }
    public string description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
    public string origin {
        get {
            return this.originField;
        }
        set {
            this.originField = value;
        }
    }
    public string originDetails {
        get {
            return this.originDetailsField;
        }
        set {
            this.originDetailsField = value;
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
public class imageseriesAudio {
    private string urlField;
    [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
    public string url {
        get {
            return this.urlField;
        }
        set {
            this.urlField = value;
        }
    }
}
}
