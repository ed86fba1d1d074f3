/*
 * Hands out one shared factory through the lazily created Instance property, and each
 * CreateUIConfigWrapper call returns a new UIConfigWrapper typed as IUIConfigWrapper.
 */
namespace Zenvedex.nTier.VOps.Client.Config
{
    public class UIConfigWrapperFactory
    {
        private static UIConfigWrapperFactory factory;

        private UIConfigWrapperFactory() { }

        public static UIConfigWrapperFactory Instance
        {
            get
            {
                // The instance is created on first read with no lock, so two threads reading at
                // the same moment could each create one.
                if (factory == null)
                {
                    factory = new UIConfigWrapperFactory();
                }

                return factory;
            }

        }

        public IUIConfigWrapper CreateUIConfigWrapper()
        {
            IUIConfigWrapper config = new UIConfigWrapper();
            return config;
        }
    }
}
