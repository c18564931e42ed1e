/*
 * Sampler addressing modes as consecutive uint values from 4400 to 4404.
 */
namespace ZalsaNia.Kernel.XK.OpenCL
{
  public enum AddressingMode : uint
  {
    ADDRESS_NONE = 4400u,
    ADDRESS_CLAMP_TO_EDGE = 4401u,
    ADDRESS_CLAMP = 4402u,
    ADDRESS_REPEAT = 4403u,
    ADDRESS_MIRRORED_REPEAT = 4404u
  }
}
