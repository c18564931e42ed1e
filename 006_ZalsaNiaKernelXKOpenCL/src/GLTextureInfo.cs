/*
 * GL texture query keys at 8196 and 8197, just below the GLContextInfo values.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum GLTextureInfo : uint
  {
    GL_TEXTURE_TARGET = 8196u,
    GL_MIPMAP_LEVEL = 8197u
  }
}
