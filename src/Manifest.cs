using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Com.HP.App.HPTools
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class Manifest {
    
		private ManifestDebugging debuggingField;
    
		private ManifestValue[] valueListField;
    
		private ManifestDfA dfAField;
    
		private string[] viewListField;
    
		private ManifestDynamicAssemblies dynamicAssembliesField;
    
		/// <remarks/>
		public ManifestDebugging Debugging {
			get {
				return this.debuggingField;
			}
			set {
				this.debuggingField = value;
			}
		}
    
		/// <remarks/>
		[System.Xml.Serialization.XmlArrayItemAttribute("Value", IsNullable=false)]
		public ManifestValue[] ValueList {
			get {
				return this.valueListField;
			}
			set {
				this.valueListField = value;
			}
		}
    
		/// <remarks/>
		public ManifestDfA DfA {
			get {
				return this.dfAField;
			}
			set {
				this.dfAField = value;
			}
		}
    
		/// <remarks/>
		[System.Xml.Serialization.XmlArrayItemAttribute("Name", IsNullable=false)]
		public string[] ViewList {
			get {
				return this.viewListField;
			}
			set {
				this.viewListField = value;
			}
		}
    
		/// <remarks/>
		public ManifestDynamicAssemblies DynamicAssemblies {
			get {
				return this.dynamicAssembliesField;
			}
			set {
				this.dynamicAssembliesField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public class ManifestDebugging {
		private ManifestDebuggingDebugDefaults debugDefaultsField;
		private ManifestDebuggingDebugMethods debugMethodsField;

		/// <remarks/>
		public ManifestDebuggingDebugDefaults DebugDefaults {
			get {
				return this.debugDefaultsField;
			}
			set {
				this.debugDefaultsField = value;
			}
		}
    
		/// <remarks/>
		public ManifestDebuggingDebugMethods DebugMethods {
			get {
				return this.debugMethodsField;
			}
			set {
				this.debugMethodsField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public class ManifestDebuggingDebugDefaults {
    
		private string debugField;
    
		private sbyte debugLevelField;
    
		/// <remarks/>
		public string Debug {
			get {
				return this.debugField;
			}
			set {
				this.debugField = value;
			}
		}
    
		/// <remarks/>
		public sbyte DebugLevel {
			get {
				return this.debugLevelField;
			}
			set {
				this.debugLevelField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public class ManifestDebuggingDebugMethods {
    
		private ManifestDebuggingDebugMethodsDebugMethod[] debugMethodField;
    
		private ManifestDebuggingDebugMethodsOFF oFFField;
    
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("DebugMethod")]
		public ManifestDebuggingDebugMethodsDebugMethod[] DebugMethod {
			get {
				return this.debugMethodField;
			}
			set {
				this.debugMethodField = value;
			}
		}
    
		/// <remarks/>
		public ManifestDebuggingDebugMethodsOFF OFF {
			get {
				return this.oFFField;
			}
			set {
				this.oFFField = value;
			}
		}
	}

}
