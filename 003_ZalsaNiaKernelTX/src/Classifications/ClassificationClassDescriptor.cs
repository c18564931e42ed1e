/*
 * Immutable value carrying the ids, level index, localized description and notes handles, code and
 * ERP id of one classification class. Every field is set once by the constructor and is only
 * exposed through getters afterwards.
 */
using System;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Classifications
{
  [Serializable]
  public struct ClassificationClassDescriptor
  {
    /// <summary>
    /// Values are stored exactly as given, with no checks on ids, handles or strings.
    /// </summary>
    public ClassificationClassDescriptor(int inClassId, int inOwnerClassId, int inLevelIx, ZalsaNia.Kernel.SX.Globalization.LocalizableStringHandle inDescriptionLocalizationHandle, ZalsaNia.Kernel.SX.Globalization.LocalizableStringHandle inNotesLocalizationHandle, string inCode, string inErpId)
    {
      classId = inClassId;
      // The owner is referred to only by id; nothing here checks that such a class exists.
      ownerClassId = inOwnerClassId;
      levelIx = inLevelIx;
      descriptionLocalizationHandle = inDescriptionLocalizationHandle;
      notesLocalizationHandle = inNotesLocalizationHandle;
      code = inCode;
      erpId = inErpId;
    }

    public int ClassId
    {
      get { return classId; }
    }

    public int OwnerClassId
    {
      get { return ownerClassId; }
    }

    public int LevelIx
    {
      get { return levelIx; }
    }

    public ZalsaNia.Kernel.SX.Globalization.LocalizableStringHandle DescriptionLocalizationHandle
    {
      get { return descriptionLocalizationHandle; }
    }

    public ZalsaNia.Kernel.SX.Globalization.LocalizableStringHandle NotesLocalizationHandle
    {
      get { return notesLocalizationHandle; }
    }

    public string Code
    {
      get { return code; }
    }

    public string ErpId
    {
      get { return erpId; }
    }

    /// <summary>
    /// None of the fields is readonly, but nothing in the struct writes them after construction.
    /// </summary>
    int classId;
    int ownerClassId;
    int levelIx;
    ZalsaNia.Kernel.SX.Globalization.LocalizableStringHandle descriptionLocalizationHandle;
    ZalsaNia.Kernel.SX.Globalization.LocalizableStringHandle notesLocalizationHandle;
    string code;
    string erpId;
  }
}
