//------------------------------------------------------------------------------
// Serves the images embedded in the assembly.
//------------------------------------------------------------------------------

namespace BeldaZa.Properties {
    
    
    internal class Resources {
        
        // the splash screen's background: a blank placeholder image
        internal static global::System.Drawing.Bitmap galileo_04 {
            get {
                return new global::System.Drawing.Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("BeldaZa.Properties.galileo_04.png"));
            }
        }
    }
}
