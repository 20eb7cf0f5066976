#pragma warning disable 1591

namespace Infrastructure.Android {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
    public partial class Resource {
        public partial class Attribute {
            
            private Attribute() {
            }
        }
        
        public partial class Color {
            
            private Color() {
            }
        }
        
        public partial class Boolean {
            
            // aapt resource value: 0x7f040000
            public static int abc_action_bar_embed_tabs = 2130968576;
            
            // aapt resource value: 0x7f040001
            public static int abc_config_actionMenuItemAllCaps = 2130968577;
            
            // aapt resource value: 0x7f040002
            public static int config_materialPreferenceIconSpaceReserved = 2130968578;
            
            // aapt resource value: 0x7f040003
            public static int mtrl_btn_textappearance_all_caps = 2130968579;
            
            static Boolean() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Boolean() {
            }
        }
    }
}
#pragma warning restore 1591
