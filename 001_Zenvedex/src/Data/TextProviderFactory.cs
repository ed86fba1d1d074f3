/*
 * Creates one factory the first time Instance is read and hands out its single
 * ResourceTextProvider as an ITextProvider, so all callers share that provider.
 */
namespace Zenvedex.Data {
    public class TextProviderFactory {
        private static TextProviderFactory instance;
        private ResourceTextProvider provider;
        private TextProviderFactory() {
            provider = new ResourceTextProvider();
        }

        public static TextProviderFactory Instance {
            get {
                if (instance == null) {
                    instance = new TextProviderFactory();
                }
                return instance;
            }
        }

        public static ITextProvider Provider {
            get {
                // Reading Provider before Instance still goes through Instance, which builds the
                // factory and its provider.
                return Instance.provider;
            }
        }

        static TextProviderFactory() {
        }
    }
}
