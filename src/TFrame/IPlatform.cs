using System;

namespace TFrame {
    /// <summary>
    /// Native services of the device the game runs on.
    /// </summary>
    public interface IPlatform {
        void Toast(String msg);
    }
}
