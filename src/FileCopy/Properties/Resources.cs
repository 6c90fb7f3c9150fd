/*
 * Creates a ResourceManager for "FileCopy.Properties.Resources" from this assembly on first access
 * and returns the same instance afterwards. Culture is only stored and read back here, and nothing
 * in this class hands it to the manager.
 */
namespace FileCopy.Properties
{
    using System.ComponentModel;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    internal class Resources
    {
        private static ResourceManager _resMgr;
        private static CultureInfo _resCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (_resMgr == null)
                {
                    _resMgr = new ResourceManager("FileCopy.Properties.Resources", typeof(Resources).Assembly);
                }
                return _resMgr;
            }
        }

        /// <summary>
        /// Starts as null until a caller sets it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return _resCulture;
            }
            set
            {
                _resCulture = value;
            }
        }
    }
}
