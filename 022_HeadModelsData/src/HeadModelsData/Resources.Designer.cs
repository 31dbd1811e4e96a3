namespace HeadModelsData
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal Resources()
        {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("HeadModelsData.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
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
        
        internal static byte[] _2D_HP_254mm
        {
            get
            {
                object obj = ResourceManager.GetObject("_2D_HP_254mm", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] _2D_HP_260mm_20mm
        {
            get
            {
                object obj = ResourceManager.GetObject("_2D_HP_260mm_20mm", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] _2D_HP_415mm
        {
            get
            {
                object obj = ResourceManager.GetObject("_2D_HP_415mm", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] _2D_HP_510mm
        {
            get
            {
                object obj = ResourceManager.GetObject("_2D_HP_510mm", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] _2D_MP_163mm
        {
            get
            {
                object obj = ResourceManager.GetObject("_2D_MP_163mm", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] _2D_MP_254mm
        {
            get
            {
                object obj = ResourceManager.GetObject("_2D_MP_254mm", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] _2D_MP_330mm
        {
            get
            {
                object obj = ResourceManager.GetObject("_2D_MP_330mm", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D20_2D_HPS_F260_SM_112mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D20_2D_HPS_F260_SM_112mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D20_2D_HPS_F500_SM_250mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D20_2D_HPS_F500_SM_250mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_2D_HPS
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_2D_HPS", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_2D_HPS_F254_MM_110mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_2D_HPS_F254_MM_110mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_2D_HPS_F405_SM_200mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_2D_HPS_F405_SM_200mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_2D_HPS_F413_MM_200mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_2D_HPS_F413_MM_200mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_2D_HPS_F500_SM_250mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_2D_HPS_F500_SM_250mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_2D_HPS_F505_SM_270mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_2D_HPS_F505_SM_270mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_2D_HPS_F510_MM_250mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_2D_HPS_F510_MM_250mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_3D_HPS_F254_MM_110mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_3D_HPS_F254_MM_110mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_3D_HPS_F405_MM_200mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_3D_HPS_F405_MM_200mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_3D_HPS_F413_MM_200mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_3D_HPS_F413_MM_200mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_3D_HPS_F500_MM_250mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_3D_HPS_F500_MM_250mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_3D_HPS_F505_MM_270mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_3D_HPS_F505_MM_270mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] D33_3D_HPS_F510_MM_250mm_1064
        {
            get
            {
                object obj = ResourceManager.GetObject("D33_3D_HPS_F510_MM_250mm_1064", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] Pulsed_V2_100mm
        {
            get
            {
                object obj = ResourceManager.GetObject("Pulsed_V2_100mm", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] Pulsed_V2_163mm
        {
            get
            {
                object obj = ResourceManager.GetObject("Pulsed_V2_163mm", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] Pulsed_V2_254mm
        {
            get
            {
                object obj = ResourceManager.GetObject("Pulsed_V2_254mm", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ScannerModel
        {
            get
            {
                object obj = ResourceManager.GetObject("ScannerModel", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
