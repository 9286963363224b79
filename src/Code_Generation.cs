using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization.Formatters.Soap;  // Reference added to System.Runtime.Serialization.Formatters.Soap
using System.Xml.Serialization;
using System.Diagnostics;
using System.ComponentModel;


namespace Com.HP.App.HPTools
{
    // NOTE: error message strings are intentionally NOT localizable because we cannot guarantee that
    //       a user can see debug messages in their language anyway, and this simplifies our code
    //       considerably.  If you feel we should change this, make them localizable, of course.

    //*******************************************************************************
    //* Class definitions generated from Manifest.xsd.  The purpose of these classes
    //* is to store serialized information from the install.manifest file and create
    //* an object that makes it simple to process the file.
    //*******************************************************************************
    [GeneratedCodeAttribute("xsd", "2.0.50727.42"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class ManifestDfACarePack
    {

        private ManifestDfACarePackRegKey regKeyField;

        private string appIDField;

        /// <remarks/>
        public ManifestDfACarePackRegKey RegKey
        {
            get
            {
                return this.regKeyField;
            }
            set
            {
                this.regKeyField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string appID
        {
            get
            {
                return this.appIDField;
            }
            set
            {
                this.appIDField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class ManifestDfACarePackRegKey
    {

        private string hiveField;

        private string valueField;

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string hive
        {
            get
            {
                return this.hiveField;
            }
            set
            {
                this.hiveField = value;
            }
        }

        /// <remarks/>
        [XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class ManifestDfAManagementApplication
    {

        private ManifestDfAManagementApplicationRegKey regKeyField;

        private string nameField;

        /// <remarks/>
        public ManifestDfAManagementApplicationRegKey RegKey
        {
            get
            {
                return this.regKeyField;
            }
            set
            {
                this.regKeyField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class ManifestDfAManagementApplicationRegKey
    {

        private string hiveField;

        private string valueField;

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string hive
        {
            get
            {
                return this.hiveField;
            }
            set
            {
                this.hiveField = value;
            }
        }

        /// <remarks/>
        [XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class ManifestValue
    {

        private string nameField;

        private string dataTypeField;

        private string valueField;

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string dataType
        {
            get
            {
                return this.dataTypeField;
            }
            set
            {
                this.dataTypeField = value;
            }
        }

        /// <remarks/>
        [XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class ManifestDfA
    {

        private ManifestDfACarePack carePackField;

        private ManifestDfAManagementApplication[] managementApplicationField;

        /// <remarks/>
        public ManifestDfACarePack CarePack
        {
            get
            {
                return this.carePackField;
            }
            set
            {
                this.carePackField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute("ManagementApplication")]
        public ManifestDfAManagementApplication[] ManagementApplication
        {
            get
            {
                return this.managementApplicationField;
            }
            set
            {
                this.managementApplicationField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class ManifestDynamicAssemblies
    {

        private string dynamicXmlAssemblyField;

        /// <remarks/>
        public string DynamicXmlAssembly
        {
            get
            {
                return this.dynamicXmlAssemblyField;
            }
            set
            {
                this.dynamicXmlAssemblyField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class ManifestDebuggingDebugMethodsOFF
    {
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42"), SerializableAttribute(), DebuggerStepThroughAttribute(), DesignerCategoryAttribute("code"), XmlTypeAttribute(AnonymousType = true)]
    public class ManifestDebuggingDebugMethodsDebugMethod
    {

        private string typeField;

        private string valueField;

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        [XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
