using System.Text;

namespace Salt
{
    /// <summary>
    /// Settings every module shares.
    /// </summary>
    public class ModuleSetting
    {
        /// <summary> Turns keys and other text to bytes and back </summary>
        public Encoding Encoding = Encoding.UTF8;
    }
}
