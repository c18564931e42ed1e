/*
 * GL context query keys; DEVICES_FOR_GL_CONTEXT_KHR takes 8199 implicitly.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum GLContextInfo : uint
  {
    CURRENT_DEVICE_FOR_GL_CONTEXT_KHR = 8198u,
    DEVICES_FOR_GL_CONTEXT_KHR
  }
}
