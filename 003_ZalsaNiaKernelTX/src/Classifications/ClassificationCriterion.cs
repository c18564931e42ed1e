/*
 * Defines a classification criterion, a level descriptor and a list of criteria. A criterion names
 * a classification either by a stored PDM object id or, when a non-zero doc ref id and an owner
 * document are both present, by a document reference resolved at query time. A criterion is
 * persisted as the identifying string, the class id and the doc ref id; reading skips the last one
 * for file versions that lack it. The owner document is never persisted and must be assigned after
 * reading for reference resolution to happen.
 */
using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Classifications
{
  [Serializable]
  public struct ClassificationCriterion : ICloneable, IWritable
  {
    #region Constructors

    public ClassificationCriterion(PdmObjectId inClassificationObjectId, int inClassId, int inDocRefId)
    {
      classificationObjectId = inClassificationObjectId;
      classId = inClassId;
      docRefId = inDocRefId;
      ownerDocument = null;
    }

    public ClassificationCriterion(IReader inReader)
    {
      // An empty string stands for no object id, matching what Write emits when the id is null.
      string classificationObjectIdIdentifyingString = inReader.ReadString();
      if (classificationObjectIdIdentifyingString.Length != 0)
      {
        try
        {
          classificationObjectId = PdmObjectId.ParseIdentifyingString(classificationObjectIdIdentifyingString);
        }
        catch
        {
          classificationObjectId = null;
        }
      }
      else
      {
        classificationObjectId = null;
      }
      classId = inReader.ReadInt32();
      // The doc ref id is present from 7.12.250 on, except from 7.13.0 up to before 7.13.29. For
      // example, 7.12.300 reads it, 7.13.10 does not, and 7.13.29 does.
      if ((inReader.FileVersion.IsEqualOrAfter(7, 12, 250) == true) &&
           (!(inReader.FileVersion.IsEqualOrAfter(7, 13, 0) && inReader.FileVersion.IsBefore(7, 13, 29))))
      {
        docRefId = inReader.ReadInt32();
      }
      else
      {
        docRefId = 0;
      }
      // The owner document is not stored in the file.
      ownerDocument = null;
    }

    public ClassificationCriterion(ClassificationCriterion inOriginal)
    {
      classificationObjectId = inOriginal.classificationObjectId;
      classId = inOriginal.classId;
      docRefId = inOriginal.docRefId;
      // The owner document reference is shared, not copied, so both criteria resolve against the
      // same document.
      ownerDocument = inOriginal.ownerDocument;
    }

    #endregion Constructors

    #region Queries

    public PdmObjectId ClassificationObjectId
    {
      get
      {
        // When the reference id is not found this returns null; it does not fall back to the
        // stored object id.
        if ((docRefId != 0) && (ownerDocument != null))
        {
          ZalsaNia.Kernel.TX.Documents.DocumentBaseReference documentReference = ownerDocument.SearchReferenceById(docRefId);
          if (documentReference == null)
          {
            return null;
          }
          // The reference's target is parsed as a minor revision identifying string, and only its
          // object id is returned.
          MinorRevisionId minorRevisionId = MinorRevisionId.ParseIdentifyingString(documentReference.TargetPdmDocumentId);
          return minorRevisionId.ObjectId;
        }
        else
        {
          return classificationObjectId;
        }
      }
    }

    public int ClassId
    {
      get { return classId; }
    }

    public int DocRefId
    {
      get { return docRefId; }
      set { docRefId = value; }
    }

    public ZalsaNia.Kernel.TX.Documents.DocumentBase OwnerDocument
    {
      get { return ownerDocument; }
      set { ownerDocument = value; }
    }

    #endregion Queries

    #region Commands

    public object Clone()
    {
      return new ClassificationCriterion(this);
    }

    /// <summary>
    /// The doc ref id is always written, and the stored object id is written rather than the one
    /// resolved through a reference.
    /// </summary>
    public void Write(IWriter inWriter)
    {
      if (classificationObjectId != null)
      {
        inWriter.Write(classificationObjectId.GetIdentifyingString());
      }
      else
      {
        inWriter.Write(string.Empty);
      }
      inWriter.Write(classId);
      inWriter.Write(docRefId);
    }

    #endregion Commands

    #region Fields

    PdmObjectId classificationObjectId;
    int classId;
    int docRefId;
    ZalsaNia.Kernel.TX.Documents.DocumentBase ownerDocument;

    #endregion Fields
  }

  /// <summary>
  /// Pairs a level index with a level id and a localized description handle, all fixed at
  /// construction.
  /// </summary>
  [Serializable]
  public struct ClassificationLevelDescriptor
  {
    public ClassificationLevelDescriptor(int inLevelIx, int inLevelId, ZalsaNia.Kernel.SX.Globalization.LocalizableStringHandle inDescriptionLocalizationHandle)
    {
      levelIx = inLevelIx;
      levelId = inLevelId;
      descriptionLocalizationHandle = inDescriptionLocalizationHandle;
    }

    public int LevelIx
    {
      get { return levelIx; }
    }


    public int LevelId
    {
      get { return levelId; }
    }

    public ZalsaNia.Kernel.SX.Globalization.LocalizableStringHandle DescriptionLocalizationHandle
    {
      get { return descriptionLocalizationHandle; }
    }

    int levelIx;
    int levelId;
    ZalsaNia.Kernel.SX.Globalization.LocalizableStringHandle descriptionLocalizationHandle;
  }

  public class ClassificationCriterionList : List<ClassificationCriterion>
  {
    #region Constructors

    public ClassificationCriterionList()
      : base()
    {
    }

    public ClassificationCriterionList(int inCapacity)
      : base(inCapacity)
    {
    }

    /// <summary>
    /// Items are read with a null parent, so each criterion starts without an owner document.
    /// </summary>
    public ClassificationCriterionList(IReader inReader)
      : base(inReader, null)
    {
    }

    public ClassificationCriterionList(ClassificationCriterionList inOriginal)
      : base(inOriginal, true)
    {
    }

    #endregion Constructors

    #region IO

    /// <summary>
    /// Each item goes through the reader constructor, so the version rules for the doc ref id apply
    /// to every criterion.
    /// </summary>
    protected override ClassificationCriterion ReadNewObject(IReader inReader, object inParent)
    {
      return new ClassificationCriterion(inReader);
    }

    protected override void WriteObject(ClassificationCriterion inObject, IWriter inWriter)
    {
      inObject.Write(inWriter);
    }

    #endregion IO
  }
}
