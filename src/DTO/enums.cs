using System;
using System.Xml.Serialization;

namespace LandeRa.Code.DTO {
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
public enum ItemChoiceType {
    configuration,
    channellist,
    feedlist,
    imageseries,
    interactive,
    ivwUrls,
    mainnavigation,
    mceUpdate,
    page,
    session,
    skindetails,
    suggestlist,
    teaserlist,
    video,
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum statusStatuscode {
    ok,
    error,
    notfound,
    wrongparameter,
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum podcastUrlKey {
    mp3,
    mp4,
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum channellistChannelInitialLetter {
    A,
    B,
    C,
    D,
    E,
    F,
    G,
    H,
    I,
    J,
    K,
    L,
    M,
    N,
    O,
    P,
    Q,
    R,
    S,
    T,
    U,
    V,
    W,
    X,
    Y,
    Z,
    [System.Xml.Serialization.XmlEnumAttribute("0-9")]
    Item09,
}
}
