/*
 * Exposes a fixed two-entry string array holding a skin name and a lowercase, dot-terminated
 * prefix.
 */
namespace DevExpress.UserSkins {
    public class ColibriSkin {
        public ColibriSkin() {
        }
        public string[] SkinInfo1 {
            get {
                // Each read of the property builds and returns a new array.
                string[] info = new string[2];
                info[0] = "ColibriSkin";
                info[1] = "colibriskin.";
                return info;
            }
        }
    }
}
