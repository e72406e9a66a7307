namespace GalviDex.Base
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false)]
    public sealed class AssemblyMaxUsageDate : GalviDexAsmAttribute
    {
        private DateTime requiredLanriNorCatalog;

        public AssemblyMaxUsageDate(int year, int month, int day)
        {
            this.requiredLanriNorCatalog = new DateTime(year, month, day);
        }

        public override object Value
        {
            get
            {
                return this.requiredLanriNorCatalog;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false)]
    public sealed class AssemblyRequiredLanriNorCatalog : GalviDexAsmAttribute
    {
        private DateTime requiredLanriNorCatalog;

        public AssemblyRequiredLanriNorCatalog(int year, int month, int day)
        {
            this.requiredLanriNorCatalog = new DateTime(year, month, day);
        }

        public override object Value
        {
            get
            {
                return this.requiredLanriNorCatalog;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false)]
    public sealed class AssemblySVNDate : GalviDexAsmAttribute
    {
        private DateTime SVNDate;

        public AssemblySVNDate(string SVNDateString)
        {
            this.SVNDate = Convert.ToDateTime(SVNDateString);
        }

        public override object Value
        {
            get
            {
                return this.SVNDate;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false)]
    public sealed class AssemblyVersionDescription : GalviDexAsmAttribute
    {
        private string VersionDescription;

        public AssemblyVersionDescription(string VersionDescription)
        {
            this.VersionDescription = VersionDescription;
        }

        public override object Value
        {
            get
            {
                return this.VersionDescription;
            }
        }
    }

    public sealed class ApplicationProperties
    {
        private static object GetGalviDexProperty<T>(Assembly asm = null) where T: GalviDexAsmAttribute
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            if ((null == asm) && (entryAssembly != null))
            {
                asm = entryAssembly.EntryPoint.ReflectedType.Module.Assembly;
            }
            if (null != asm)
            {
                object[] customAttributes = asm.GetCustomAttributes(typeof(T), false);
                if ((customAttributes != null) && ((customAttributes.Length != 0)))
                {
                    T local = (T) customAttributes[0];
                    return local.Value;
                }
            }
            return null;
        }

        public static DateTime? AssemblyMaxUsageDate(Assembly asm)
        {
            return (DateTime?) GetGalviDexProperty<AssemblyMaxUsageDate>(asm);
        }

        public static string Copyright
        {
            get
            {
                return ((AssemblyCopyrightAttribute) Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyCopyrightAttribute))).Copyright;
            }
        }

        public static string CopyrightString
        {
            get
            {
                return string.Format("{1} {2} by{0}{0}{3}{0}Samplestreet 1{0}0000 Sampletown{0}Samplecountry{0}{0}tel:  +00 (0)00 000 00 00{0}fax: +00 (0)00 000 00 01", new object[] { Environment.NewLine, ProductName, VersionDescription, CompanyName });
            }
        }

        public static string VersionDescription
        {
            get
            {
                return (string) GetGalviDexProperty<AssemblyVersionDescription>(null);
            }
        }

        public static DateTime RequiredLanriNorCatalog
        {
            get
            {
                return (DateTime) GetGalviDexProperty<AssemblyRequiredLanriNorCatalog>(null);
            }
        }

        public static DateTime SVNDate
        {
            get
            {
                return (DateTime) GetGalviDexProperty<AssemblySVNDate>(null);
            }
        }

        public static string CompanyName
        {
            get
            {
                return ((AssemblyCompanyAttribute) Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyCompanyAttribute))).Company;
            }
        }

        public static string ProductName
        {
            get
            {
                return ((AssemblyProductAttribute) Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyProductAttribute))).Product;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false)]
    public abstract class GalviDexAsmAttribute : Attribute
    {
        protected GalviDexAsmAttribute()
        {
        }

        public abstract object Value { get; }
    }

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class img16x16
    {
        private static CultureInfo resourceCulture;
        private static ResourceManager resourceMan;

        internal img16x16()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("GalviDex.Base.img16x16", typeof(img16x16).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap btnAssign
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnAssign", resourceCulture);
            }
        }

        internal static Bitmap btnClearPos
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnClearPos", resourceCulture);
            }
        }

        internal static Bitmap btnDel
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnDel", resourceCulture);
            }
        }

        internal static Bitmap btnDown
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnDown", resourceCulture);
            }
        }

        internal static Bitmap btnEdit
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnEdit", resourceCulture);
            }
        }

        internal static Bitmap btnExport
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnExport", resourceCulture);
            }
        }

        internal static Bitmap btnHelp
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnHelp", resourceCulture);
            }
        }

        internal static Bitmap btnImport
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnImport", resourceCulture);
            }
        }

        internal static Bitmap btnMatchNone
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnMatchNone", resourceCulture);
            }
        }

        internal static Bitmap btnNew
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnNew", resourceCulture);
            }
        }

        internal static Bitmap btnNext
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnNext", resourceCulture);
            }
        }

        internal static Bitmap btnPaste
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnPaste", resourceCulture);
            }
        }

        internal static Bitmap btnPrev
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnPrev", resourceCulture);
            }
        }

        internal static Bitmap btnPrint
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnPrint", resourceCulture);
            }
        }

        internal static Bitmap btnSave
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnSave", resourceCulture);
            }
        }

        internal static Bitmap btnShapeWiz
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnShapeWiz", resourceCulture);
            }
        }

        internal static Bitmap btnSWin
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnSWin", resourceCulture);
            }
        }

        internal static Bitmap btnUp
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnUp", resourceCulture);
            }
        }

        internal static Bitmap btnWizard
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnWizard", resourceCulture);
            }
        }

        internal static Bitmap btnZoom
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnZoom", resourceCulture);
            }
        }

        internal static Bitmap db
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("db", resourceCulture);
            }
        }

        internal static Bitmap dotdotdot
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("dotdotdot", resourceCulture);
            }
        }

        internal static Bitmap ExecCmd
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("ExecCmd", resourceCulture);
            }
        }

        internal static Bitmap Filter
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("Filter", resourceCulture);
            }
        }

        internal static Bitmap greenDot
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("greenDot", resourceCulture);
            }
        }

        internal static Bitmap linkedTables
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("linkedTables", resourceCulture);
            }
        }

        internal static Bitmap open_16x16
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("open_16x16", resourceCulture);
            }
        }

        internal static Bitmap picMatchNoneFalse
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("picMatchNoneFalse", resourceCulture);
            }
        }

        internal static Bitmap PresettingExport
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("PresettingExport", resourceCulture);
            }
        }

        internal static Bitmap ShowAdditionalDown
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("ShowAdditionalDown", resourceCulture);
            }
        }

        internal static Bitmap TL_gray_16x16
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("TL-gray_16x16", resourceCulture);
            }
        }

        internal static Bitmap TL_green_16x16
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("TL-green_16x16", resourceCulture);
            }
        }

        internal static Bitmap TL_red_16x16
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("TL-red_16x16", resourceCulture);
            }
        }

        internal static Bitmap TL_yellow_16x16
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("TL-yellow_16x16", resourceCulture);
            }
        }
    }

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class img24x24
    {
        private static CultureInfo resourceCulture;
        private static ResourceManager resourceMan;

        internal img24x24()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("GalviDex.Base.img24x24", typeof(img24x24).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap btn3D
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btn3D", resourceCulture);
            }
        }

        internal static Bitmap btn3DSTEP
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btn3DSTEP", resourceCulture);
            }
        }

        internal static Bitmap btnAdd
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnAdd", resourceCulture);
            }
        }

        internal static Bitmap btnAddC
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnAddC", resourceCulture);
            }
        }

        internal static Bitmap btnAddM
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnAddM", resourceCulture);
            }
        }

        internal static Bitmap btnClose
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnClose", resourceCulture);
            }
        }

        internal static Bitmap btnCopy
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnCopy", resourceCulture);
            }
        }

        internal static Bitmap btnDelC
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnDelC", resourceCulture);
            }
        }

        internal static Bitmap btnDelete
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnDelete", resourceCulture);
            }
        }

        internal static Bitmap btnDelM
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnDelM", resourceCulture);
            }
        }

        internal static Bitmap btnDXFExport
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnDXFExport", resourceCulture);
            }
        }

        internal static Bitmap btnEdit
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnEdit", resourceCulture);
            }
        }

        internal static Bitmap btnExpert
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnExpert", resourceCulture);
            }
        }

        internal static Bitmap btnFS
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnFS", resourceCulture);
            }
        }

        internal static Bitmap btnGenCat
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnGenCat", resourceCulture);
            }
        }

        internal static Bitmap btnGenPri
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnGenPri", resourceCulture);
            }
        }

        internal static Bitmap btnGetCat
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnGetCat", resourceCulture);
            }
        }

        internal static Bitmap btnImport
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnImport", resourceCulture);
            }
        }

        internal static Bitmap btnMove
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnMove", resourceCulture);
            }
        }

        internal static Bitmap btnNew
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnNew", resourceCulture);
            }
        }

        internal static Bitmap btnPaste
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnPaste", resourceCulture);
            }
        }

        internal static Bitmap btnPrint
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnPrint", resourceCulture);
            }
        }

        internal static Bitmap btnRC
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnRC", resourceCulture);
            }
        }

        internal static Bitmap btnRedraw
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnRedraw", resourceCulture);
            }
        }

        internal static Bitmap btnRedrawBatch
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnRedrawBatch", resourceCulture);
            }
        }

        internal static Bitmap btnRemove
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnRemove", resourceCulture);
            }
        }

        internal static Bitmap btnResetJob
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnResetJob", resourceCulture);
            }
        }

        internal static Bitmap btnSave
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnSave", resourceCulture);
            }
        }

        internal static Bitmap btnSearchPartList
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnSearchPartList", resourceCulture);
            }
        }

        internal static Bitmap btnShape
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnShape", resourceCulture);
            }
        }

        internal static Bitmap btnStock
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnStock", resourceCulture);
            }
        }

        internal static Bitmap btnToolExec
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnToolExec", resourceCulture);
            }
        }

        internal static Bitmap btnToolListAdd
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnToolListAdd", resourceCulture);
            }
        }

        internal static Bitmap btnZoom
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("btnZoom", resourceCulture);
            }
        }

        internal static Bitmap Details
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("Details", resourceCulture);
            }
        }

        internal static Bitmap dollar
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("dollar", resourceCulture);
            }
        }

        internal static Bitmap Info
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("Info", resourceCulture);
            }
        }

        internal static Bitmap LogisticsSave
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("LogisticsSave", resourceCulture);
            }
        }

        internal static Bitmap NCOCompare
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCOCompare", resourceCulture);
            }
        }

        internal static Bitmap PartListAdd
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("PartListAdd", resourceCulture);
            }
        }
    }

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class img32x32
    {
        private static CultureInfo resourceCulture;
        private static ResourceManager resourceMan;

        internal img32x32()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("GalviDex.Base.img32x32", typeof(img32x32).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap NCOBrowse
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCOBrowse", resourceCulture);
            }
        }

        internal static Bitmap NCOEdit
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCOEdit", resourceCulture);
            }
        }

        internal static Bitmap NCONewRev
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCONewRev", resourceCulture);
            }
        }

        internal static Bitmap NCORC
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCORC", resourceCulture);
            }
        }

        internal static Bitmap NCORead
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCORead", resourceCulture);
            }
        }

        internal static Bitmap NCORemove
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCORemove", resourceCulture);
            }
        }

        internal static Bitmap NCORename
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCORename", resourceCulture);
            }
        }

        internal static Bitmap NCOSend
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCOSend", resourceCulture);
            }
        }

        internal static Bitmap NCOSpecial
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCOSpecial", resourceCulture);
            }
        }

        internal static Bitmap NCOToRCType
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("NCOToRCType", resourceCulture);
            }
        }
    }
}
