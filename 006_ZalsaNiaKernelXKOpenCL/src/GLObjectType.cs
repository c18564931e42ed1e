/*
 * GL object kinds: four untagged members at 8192 to 8195, then tagged members starting at 8206.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum GLObjectType : uint
  {
    GL_OBJECT_BUFFER = 8192u,
    GL_OBJECT_TEXTURE2D = 8193u,
    GL_OBJECT_TEXTURE3D = 8194u,
    GL_OBJECT_RENDERBUFFER = 8195u,
    /// <summary>
    /// Values 8196 to 8205 are not used here; GLTextureInfo and GLContextInfo take 8196 to 8199.
    /// </summary>
    [PlatformVersion(12)]
    GL_OBJECT_TEXTURE2D_ARRAY = 8206u,
    [PlatformVersion(12)]
    GL_OBJECT_TEXTURE1D = 8207u,
    [PlatformVersion(12)]
    GL_OBJECT_TEXTURE1D_ARRAY = 8208u,
    [PlatformVersion(12)]
    GL_OBJECT_TEXTURE_BUFFER = 8209u
  }
}
