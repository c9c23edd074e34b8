using System;

namespace IndicatorEditor
{
    /// <summary>
    /// A failed server request, with a message that can be shown to the user.
    /// </summary>
    public class MirControllerException : Exception
    {
        public MirControllerException(string message)
            : base(message)
        {
        }
    }
}
