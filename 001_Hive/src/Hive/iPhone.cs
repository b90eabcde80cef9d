/*
 * Looks up a command buffer whose name equals CAMERA_BUFFER_NAME among the main camera's
 * AfterEverything buffers; IsActive is true when one is found. The two device checks here return
 * false unconditionally.
 */
using UnityEngine;
using UnityEngine.Rendering;


namespace Hive
{
    /// <summary>
    /// Class for iPhone features support
    /// </summary>
    public class iPhone
    {
        public const string CAMERA_BUFFER_NAME = "iPhoneX";
        public static bool IsIPhoneX { get { return false; } }

        public static bool IsTapticAvailable { get { return false; } }

        public static CommandBuffer FindBuffer()
        {
            // With no main camera the search is skipped and null is returned.
            if (Camera.main)
            {
                var buffers = Camera.main.GetCommandBuffers(CameraEvent.AfterEverything);
                for (int i = 0; i < buffers.Length; i++)
                {
                    // The first buffer with a matching name is returned.
                    if (buffers[i].name == CAMERA_BUFFER_NAME) return buffers[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Searches again on each read, including the Camera.main lookup.
        /// </summary>
        public static bool IsActive { get { return FindBuffer() != null; } }
    }

}
