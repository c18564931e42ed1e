/*
 * Generic delegate turning a pointer, an int size and user data of type U into a T.
 */
using System;
using System.Runtime.Versioning;
namespace ZalsaNia.Kernel.XK.OpenCL
{
  internal delegate T ObjectDataCallback<T, U>(IntPtr inObjectPointer, int inSize, U inUserData);
}
