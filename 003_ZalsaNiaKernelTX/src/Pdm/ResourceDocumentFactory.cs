/*
 * Abstract factory base for resource documents; it passes the document type, file extension and
 * PDM-management flag unchanged to DocumentBaseFactory.
 */
using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Functions;
using ZalsaNia.Kernel.TX.Properties;
namespace ZalsaNia.Kernel.TX.Pdm
{
public abstract class ResourceDocumentFactory : ZalsaNia.Kernel.TX.Documents.DocumentBaseFactory
{
public ResourceDocumentFactory(System.Type inDocumentType, System.String inFileExtension, System.Boolean inNeedsPdmManagement) : base(inDocumentType, inFileExtension, inNeedsPdmManagement)
{
}
}
}
