using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO {
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class mainnavigation {
    private mainnavigationMainnaviitem[] mainnaviitemField;
    [System.Xml.Serialization.XmlElementAttribute("mainnaviitem")]
    public mainnavigationMainnaviitem[] mainnaviitem {
        get {
            return this.mainnaviitemField;
        }
        set {
            this.mainnaviitemField = value;
        }
    }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class mainnavigationMainnaviitem {
    private mainnavigationMainnaviitemKey keyField;
    private bool delimiterField;
    private string eventIdField;
    private string ValueField;
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public mainnavigationMainnaviitemKey key {
        get {
            return this.keyField;
        }
        set {
            this.keyField = value;
        }
    }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool delimiter {
        get {
            return this.delimiterField;
        }
        set {
            this.delimiterField = value;
        }
    }
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string eventId {
        get {
            return this.eventIdField;
        }
        set {
            this.eventIdField = value;
        }
    }
    [System.Xml.Serialization.XmlTextAttribute()]
    public string Value {
        get {
            return this.ValueField;
        }
        set {
            this.ValueField = value;
        }
    }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum mainnavigationMainnaviitemKey {
    start,
    news,
    verpasst,
    live,
    a_z,
    rubriken,
    themen,
    @event,
}
}
