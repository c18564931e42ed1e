/*
 * Command kinds as uint values running consecutively from 4592 for COMMAND_NDRANGE_KERNEL to 4616
 * for COMMAND_FILL_IMAGE, so each member is one above the previous.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum CommandType : uint
  {
    COMMAND_NDRANGE_KERNEL = 4592u,
    COMMAND_TASK = 4593u,
    COMMAND_NATIVE_KERNEL = 4594u,
    COMMAND_READ_BUFFER = 4595u,
    COMMAND_WRITE_BUFFER = 4596u,
    COMMAND_COPY_BUFFER = 4597u,
    COMMAND_READ_IMAGE = 4598u,
    COMMAND_WRITE_IMAGE = 4599u,
    COMMAND_COPY_IMAGE = 4600u,
    COMMAND_COPY_IMAGE_TO_BUFFER = 4601u,
    COMMAND_COPY_BUFFER_TO_IMAGE = 4602u,
    COMMAND_MAP_BUFFER = 4603u,
    COMMAND_MAP_IMAGE = 4604u,
    COMMAND_UNMAP_MEM_OBJECT = 4605u,
    COMMAND_MARKER = 4606u,
    COMMAND_ACQUIRE_GL_OBJECTS = 4607u,
    COMMAND_RELEASE_GL_OBJECTS = 4608u,
    /// <summary>
    /// From here the members carry PlatformVersion(11) and take 4609 to 4612, continuing straight
    /// on from COMMAND_RELEASE_GL_OBJECTS at 4608.
    /// </summary>
    [PlatformVersion(11)]
    COMMAND_READ_BUFFER_RECT = 4609u,
    [PlatformVersion(11)]
    COMMAND_WRITE_BUFFER_RECT = 4610u,
    [PlatformVersion(11)]
    COMMAND_COPY_BUFFER_RECT = 4611u,
    [PlatformVersion(11)]
    COMMAND_USER = 4612u,
    /// <summary>
    /// The last four members form the PlatformVersion(12) group and take 4613 to 4616.
    /// </summary>
    [PlatformVersion(12)]
    COMMAND_BARRIER = 4613u,
    [PlatformVersion(12)]
    COMMAND_MIGRATE_MEM_OBJECTS = 4614u,
    [PlatformVersion(12)]
    COMMAND_FILL_BUFFER = 4615u,
    [PlatformVersion(12)]
    COMMAND_FILL_IMAGE = 4616u
  }
}
