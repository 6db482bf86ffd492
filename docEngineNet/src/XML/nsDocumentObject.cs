namespace docEngineNet.XML {
    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject", IsNullable=false)]
    public class documentHeader {
        
        private documentHeaderType typeField;
        
        private string idPagemasterField;
        
        private string summaryField;

        public documentHeader() {
        }

        public documentHeaderType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public string idPagemaster {
            get {
                return this.idPagemasterField;
            }
            set {
                this.idPagemasterField = value;
            }
        }
        
        public string summary {
            get {
                return this.summaryField;
            }
            set {
                this.summaryField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject", IsNullable=false)]
    public class documentChapter {

        private string headingTextField;
        
        private System.Collections.Generic.List<object> documentBodyField;
        
        private bool newPageField;
        
        private bool newPageFieldSpecified;

        private string headingFontField;

        public documentChapter() {
            this.documentBodyField = new System.Collections.Generic.List<object>();
        }
        
        public string headingText {
            get {
                return this.headingTextField;
            }
            set {
                this.headingTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("documentTable", typeof(documentTable), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentBlock", typeof(documentBlock), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentChapter", typeof(documentChapter), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentRepeater", typeof(documentRepeater), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentMarkupList", typeof(documentMarkupList), IsNullable=false)]
        public System.Collections.Generic.List<object> documentBody {
            get {
                return this.documentBodyField;
            }
            set {
                this.documentBodyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool newPage {
            get {
                return this.newPageField;
            }
            set {
                this.newPageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool newPageSpecified {
            get {
                return this.newPageFieldSpecified;
            }
            set {
                this.newPageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string headingFont {
            get {
                return this.headingFontField;
            }
            set {
                this.headingFontField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject", IsNullable=false)]
    public class documentBlock {
        
        private string documentParagrafField;

        public documentBlock() {
        }

        public string documentParagraf {
            get {
                return this.documentParagrafField;
            }
            set {
                this.documentParagrafField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject", IsNullable=false)]
    public class documentMarkupList {
        
        private System.Collections.Generic.List<documentMarkupList> documentMarkupList1Field;
        
        private System.Collections.Generic.List<string> itemField;
        
        private string fontNameField;
        
        private string fontSizeField;
        
        private string fontColorField;
        
        private documentMarkupListType typeField;

        public documentMarkupList() {
            this.itemField = new System.Collections.Generic.List<string>();
            this.documentMarkupList1Field = new System.Collections.Generic.List<documentMarkupList>();
            this.fontNameField = "Arial";
            this.fontSizeField = "10";
            this.fontColorField = "0,0,0";
        }

        [System.Xml.Serialization.XmlElementAttribute("documentMarkupList")]
        public System.Collections.Generic.List<documentMarkupList> documentMarkupList1 {
            get {
                return this.documentMarkupList1Field;
            }
            set {
                this.documentMarkupList1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public System.Collections.Generic.List<string> item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("Arial")]
        public string fontName {
            get {
                return this.fontNameField;
            }
            set {
                this.fontNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("10")]
        public string fontSize {
            get {
                return this.fontSizeField;
            }
            set {
                this.fontSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0,0,0")]
        public string fontColor {
            get {
                return this.fontColorField;
            }
            set {
                this.fontColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public documentMarkupListType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject", IsNullable=false)]
    public class documentRepeater {
        
        private System.Collections.Generic.List<object> documentBodyField;

        public documentRepeater() {
            this.documentBodyField = new System.Collections.Generic.List<object>();
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("documentBlock", typeof(documentBlock), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentChapter", typeof(documentChapter), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentMarkupList", typeof(documentMarkupList), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentRepeater", typeof(documentRepeater), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentTable", typeof(documentTable), IsNullable=false)]
        public System.Collections.Generic.List<object> documentBody {
            get {
                return this.documentBodyField;
            }
            set {
                this.documentBodyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject", IsNullable=false)]
    public class documentTable {
        
        private System.Collections.Generic.List<documentTableTH> headerField;
        
        private System.Collections.Generic.List<documentTableTRTD> trField;

        public documentTable() {
            this.trField = new System.Collections.Generic.List<documentTableTRTD>();
            this.headerField = new System.Collections.Generic.List<documentTableTH>();
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("th", IsNullable=false)]
        public System.Collections.Generic.List<documentTableTH> header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("td", typeof(documentTableTRTD), IsNullable=false)]
        public System.Collections.Generic.List<documentTableTRTD> tr {
            get {
                return this.trField;
            }
            set {
                this.trField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    public class documentTableTH {
        
        private documentTableTHAggregate aggregateField;
        
        private string columnIDField;
        
        private bool selectedField;
        
        private string colorField;
        
        private string labelField;
        
        private string dataTypeField;
        
        private string columnSizeField;
        
        private string alignmentField;

        public documentTableTH() {
            this.aggregateField = new documentTableTHAggregate();
            this.selectedField = true;
            this.columnSizeField = "0";
            this.alignmentField = "0";
        }

        public documentTableTHAggregate aggregate {
            get {
                return this.aggregateField;
            }
            set {
                this.aggregateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string columnID {
            get {
                return this.columnIDField;
            }
            set {
                this.columnIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool selected {
            get {
                return this.selectedField;
            }
            set {
                this.selectedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dataType {
            get {
                return this.dataTypeField;
            }
            set {
                this.dataTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string columnSize {
            get {
                return this.columnSizeField;
            }
            set {
                this.columnSizeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute("0")]
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string alignment {
            get {
                return this.alignmentField;
            }
            set {
                this.alignmentField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    public class documentTableTHAggregate {
        
        private documentTableTHAggregateAgr_item agr_itemField;

        public documentTableTHAggregate() {
            this.agr_itemField = new documentTableTHAggregateAgr_item();
        }
        
        public documentTableTHAggregateAgr_item agr_item {
            get {
                return this.agr_itemField;
            }
            set {
                this.agr_itemField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    public class documentTableTHAggregateAgr_item {
        
        private string labelField;
        
        private string valueField;
        
        private bool showValueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool showValue {
            get {
                return this.showValueField;
            }
            set {
                this.showValueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    public class documentTableTRTD {
        
        private string columnIDField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string columnID {
            get {
                return this.columnIDField;
            }
            set {
                this.columnIDField = value;
            }
        }
        
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject", IsNullable=false)]
    public class documentBody {
        
        private System.Collections.Generic.List<object> itemsField;

        public documentBody() {
            this.itemsField = new System.Collections.Generic.List<object>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("documentBlock", typeof(documentBlock))]
        [System.Xml.Serialization.XmlElementAttribute("documentChapter", typeof(documentChapter))]
        [System.Xml.Serialization.XmlElementAttribute("documentMarkupList", typeof(documentMarkupList))]
        [System.Xml.Serialization.XmlElementAttribute("documentRepeater", typeof(documentRepeater))]
        [System.Xml.Serialization.XmlElementAttribute("documentTable", typeof(documentTable))]
        public System.Collections.Generic.List<object> Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dalnovio.com.br/nsDocumentObject")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dalnovio.com.br/nsDocumentObject", IsNullable=false)]
    public class nsDocumentObject {
        
        private documentHeader documentHeaderField;
        
        private System.Collections.Generic.List<object> documentBodyField;

        public nsDocumentObject() {
            this.documentBodyField = new System.Collections.Generic.List<object>();
            this.documentHeaderField = new documentHeader();
        }
        
        public documentHeader documentHeader {
            get {
                return this.documentHeaderField;
            }
            set {
                this.documentHeaderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("documentMarkupList", typeof(documentMarkupList), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentBlock", typeof(documentBlock), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentChapter", typeof(documentChapter), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentRepeater", typeof(documentRepeater), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documentTable", typeof(documentTable), IsNullable=false)]
        public System.Collections.Generic.List<object> documentBody {
            get {
                return this.documentBodyField;
            }
            set {
                this.documentBodyField = value;
            }
        }
    }
}
