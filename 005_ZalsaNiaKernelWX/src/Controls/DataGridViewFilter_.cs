/*
 * Describes and applies per-column filters for a grid. A filter holds a column index, a set of
 * exact-match strings and one condition with its operand values. MeetFilterCriteria tests a single
 * cell value in memory, and ToString renders the filter as readable text. The static
 * GetPropertyCondition turns a map of property definitions to filters, plus a global search text,
 * into a property condition tree: an AND over the per-column OR clauses, joined by AND to an OR of
 * global Like matches. The event args wrap a new filter built from the same four values.
 */
namespace ZalsaNia.Kernel.WX.Controls {
  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.Windows.Forms;

  using ZalsaNia.Kernel.SX;
  using ZalsaNia.Kernel.SX.Collections.Generic;
  using ZalsaNia.Kernel.TX.Pdm;
  using ZalsaNia.Kernel.TX.Properties;
  using ZalsaNia.Kernel.TX.Properties.Conditions;
  using ZalsaNia.Kernel.TX.Units;
  using ZalsaNia.Kernel.SX.Drawing;
  using System.Globalization;
  using System.Threading;
  using System.Linq;
  using Object = System.Object;
  using String = System.String;

  /// <summary>
  /// Event data for a changed filter: the constructor builds the DataGridViewFilter at once, and
  /// Filter returns that same instance every time.
  /// </summary>
  public sealed class DataGridViewFilterChangedEventArgs : EventArgs {
    public DataGridViewFilterChangedEventArgs(int inColumnIndex, Set<string> inFilteringStrings, DataGridViewFilterCondition inCurrentCondition,
        IList<Object> inCurrentConditionValues) {
      filter = new DataGridViewFilter(inColumnIndex, inFilteringStrings, inCurrentCondition, inCurrentConditionValues);
    }

    public DataGridViewFilter Filter {
      get { return filter; }
    }

    private DataGridViewFilter filter;
  }

  /// <summary>
  /// Holds one column's filter. Its fields are assigned only in the constructor and exposed through
  /// read-only properties, so an instance's state does not change after construction.
  /// </summary>
  public sealed class DataGridViewFilter {
    public DataGridViewFilter(int inColumnIndex, Set<string> inFilteringStrings, DataGridViewFilterCondition inCurrentCondition,
        IList<Object> inConditionValues) {
      columnIndex = inColumnIndex;
      filteringStrings = inFilteringStrings;
      currentCondition = inCurrentCondition;
      currentConditionValues = inConditionValues;
    }

    private int columnIndex;
    private Set<string> filteringStrings;
    private DataGridViewFilterCondition currentCondition;
    private IList<Object> currentConditionValues;

    public int ColumnIndex {
      get { return columnIndex; }
    }

    public Set<string> FilteringStrings {
      get { return filteringStrings; }
    }

    public DataGridViewFilterCondition CurrentCondition {
      get { return currentCondition; }
    }

    public IList<Object> CurrentConditionValues {
      get { return currentConditionValues; }
    }

    /// <summary>
    /// Returns true when a cell value passes the filter: its string is in FilteringStrings, or it
    /// satisfies CurrentCondition. The value is first reduced to text (lToCheck), a number
    /// (lDoubleToCheck) or both. A value that yields neither fails, even if its text is in the set.
    /// The only shortcut to true is an empty or null set together with condition None.
    /// </summary>
    public bool MeetFilterCriteria(object inValue) {
      if (filteringStrings == null || filteringStrings.IsEmpty) {
        if (currentCondition == DataGridViewFilterCondition.None) {
          return true;
        }
      }
      string lToCheck = null;
      double? lDoubleToCheck = null;
      if (inValue is string) {
        lToCheck = inValue as string;
      } else if (inValue is Property) {
        LocalizableTextProperty lLocalizableTextProperty = inValue as LocalizableTextProperty;
        if (lLocalizableTextProperty != null) {
          // The localized text is resolved with the current thread's UI culture, so the same cell
          // can pass or fail depending on the interface language.
          lToCheck = lLocalizableTextProperty.Value.GetString(Thread.CurrentThread.CurrentUICulture);
        } else {
          TextProperty lTextProperty = inValue as TextProperty;
          if (lTextProperty != null) {
            lToCheck = lTextProperty.Value;
          } else {
            IntegerProperty lIntegerProperty = inValue as IntegerProperty;
            if (lIntegerProperty != null) {
              inValue = lIntegerProperty.Value;
            } else {
              LongIntegerProperty lLongIntegerProperty = inValue as LongIntegerProperty;
              if (lLongIntegerProperty != null) {
                inValue = lLongIntegerProperty.Value;
              } else {
                ShortProperty lShortProperty = inValue as ShortProperty;
                if (lShortProperty != null) {
                  inValue = lShortProperty.Value;
                } else {
                  EnumerationProperty lEnumerationProperty = inValue as EnumerationProperty;
                  if (lEnumerationProperty != null) {
                    inValue = lEnumerationProperty.Value;
                  } else {
                    // A Property of any type not handled above raises an exception here instead of
                    // failing the filter.
                    throw new Exception("Property not coded in MeetFilterCriteria.");
                  }
                }
              }
            }
          }
        }
      } else if (inValue is Real) {
        // A Real supplies both text and a number, so both the string conditions and the numeric
        // conditions can test it.
        Real realValue = (Real)inValue;
        lToCheck = realValue.ToString();
        lDoubleToCheck = realValue.Value;
      }
      // Only values without text reach this numeric fallback. For example, an int 42 unwrapped
      // from an IntegerProperty becomes 42.0. If the conversion throws, the exception is swallowed
      // and lDoubleToCheck stays null.
      if (lToCheck == null) {
        try {
          if (lToCheck == null) {
            lDoubleToCheck = Convert.ToDouble(inValue);
          }
        } catch {
        }
      }
      // Neither text nor a number could be derived, so no condition can be evaluated.
      if (lToCheck == null && lDoubleToCheck == null) {
        return false;
      }
      bool lResult1 = false;
      // Set membership uses inValue.ToString(), not lToCheck. For an IntegerProperty holding 7,
      // that is the string "7" of the unwrapped value.
      if (filteringStrings != null && filteringStrings.Count > 0) {
        lResult1 = this.FilteringStrings.Contains(inValue.ToString());
      }
      bool lResult2 = false;
      // The string conditions use only the first condition value and compare case-insensitively
      // under the current culture. For example, "ABC" Contains "b" is true.
      switch (currentCondition) {
        case DataGridViewFilterCondition.None:
          lResult2 = false;
          break;
        case DataGridViewFilterCondition.Contains:
          lResult2 = lToCheck.IndexOf((String)currentConditionValues.First(), 0, StringComparison.CurrentCultureIgnoreCase) > -1;
          break;
        case DataGridViewFilterCondition.DoesNotContain:
          lResult2 = lToCheck.IndexOf((String)currentConditionValues.First(), 0, StringComparison.CurrentCultureIgnoreCase) == -1;
          break;
        case DataGridViewFilterCondition.BeginsWith:
          lResult2 = lToCheck.StartsWith((String)currentConditionValues.First(), StringComparison.CurrentCultureIgnoreCase);
          break;
        case DataGridViewFilterCondition.EndsWith:
          lResult2 = lToCheck.EndsWith((String)currentConditionValues.First(), StringComparison.CurrentCultureIgnoreCase);
          break;
        case DataGridViewFilterCondition.Equals:
          // Numeric equality goes through Equals(object) on the nullable double, which is true
          // only when the first condition value is itself a boxed double: 5.0 matches 5.0, but a
          // boxed int 5 does not.
          if (lDoubleToCheck != null) {
            lResult2 = lDoubleToCheck.Equals(currentConditionValues.First());
          } else {
            lResult2 = lToCheck.Equals(currentConditionValues.First().ToString(), StringComparison.CurrentCultureIgnoreCase);
          }
          break;
        case DataGridViewFilterCondition.Different:
          if (lDoubleToCheck != null) {
            lResult2 = !lDoubleToCheck.Equals(currentConditionValues.First());
          } else {
            lResult2 = !lToCheck.Equals(currentConditionValues.First().ToString(), StringComparison.CurrentCultureIgnoreCase);
          }
          break;
        case DataGridViewFilterCondition.IsLessThan:
          lResult2 = lDoubleToCheck < Convert.ToDouble(currentConditionValues.First());
          break;
        case DataGridViewFilterCondition.IsLessThanOrEqualTo:
          lResult2 = lDoubleToCheck <= Convert.ToDouble(currentConditionValues.First());
          break;
        case DataGridViewFilterCondition.IsGreaterThan:
          lResult2 = lDoubleToCheck > Convert.ToDouble(currentConditionValues.First());
          break;
        case DataGridViewFilterCondition.IsGreaterThanOrEqualTo:
          lResult2 = lDoubleToCheck >= Convert.ToDouble(currentConditionValues.First());
          break;
        // Blank means null or empty text.
        case DataGridViewFilterCondition.IsBlank:
          lResult2 = String.IsNullOrEmpty(lToCheck);
          break;
        case DataGridViewFilterCondition.IsNotBlank:
          lResult2 = !String.IsNullOrEmpty(lToCheck);
          break;
        default:
          lResult2 = false;
          break;
      }
      // The set test and the condition are alternatives: either one passing is enough.
      return lResult1 || lResult2;
    }

    /// <summary>
    /// Each set string is written with a leading space, in quotes, followed by a comma. For
    /// example, the set {a, b} with a Contains condition on x renders as ` "a", "b", Contains "x"`.
    /// Conditions that take an operand print only when there is at least one value, and then only
    /// the first value. IsBlank and IsNotBlank print only when the value list is empty.
    /// </summary>
    public override string ToString() {
      StringBuilder lBuilder = new StringBuilder();
      if (filteringStrings != null && filteringStrings.Count > 0) {
        foreach (string lCurrentFilter in filteringStrings) {
          lBuilder.Append(" \"").Append(lCurrentFilter).Append("\"").Append(",");
        }
      }
      // Relies on the conditions that need output being ordered after None in the enumeration.
      if (currentCondition > DataGridViewFilterCondition.None) {
        if (currentConditionValues.Count > 0) {
          switch (currentCondition) {
            case DataGridViewFilterCondition.None:
              break;
            case DataGridViewFilterCondition.Contains:
              lBuilder.Append(" Contains ").Append("\"").Append(currentConditionValues[0]).Append("\"");
              break;
            case DataGridViewFilterCondition.DoesNotContain:
              lBuilder.Append(" Does not contain ").Append("\"").Append(currentConditionValues[0]).Append("\"");
              break;
            case DataGridViewFilterCondition.BeginsWith:
              lBuilder.Append(" Begins with ").Append("\"").Append(currentConditionValues[0]).Append("\"");
              break;
            case DataGridViewFilterCondition.EndsWith:
              lBuilder.Append(" Ends with ").Append("\"").Append(currentConditionValues[0]).Append("\"");
              break;
            case DataGridViewFilterCondition.Equals:
              lBuilder.Append(" Equals ").Append("\"").Append(currentConditionValues[0]).Append("\"");
              break;
            case DataGridViewFilterCondition.Different:
              lBuilder.Append(" Different ").Append("\"").Append(currentConditionValues[0]).Append("\"");
              break;
            case DataGridViewFilterCondition.IsLessThan:
              lBuilder.Append(" < ").Append("\"").Append(currentConditionValues[0]).Append("\"");
              break;
            case DataGridViewFilterCondition.IsLessThanOrEqualTo:
              lBuilder.Append(" <= ").Append("\"").Append(currentConditionValues[0]).Append("\"");
              break;
            case DataGridViewFilterCondition.IsGreaterThan:
              lBuilder.Append(" > ").Append("\"").Append(currentConditionValues[0]).Append("\"");
              break;
            case DataGridViewFilterCondition.IsGreaterThanOrEqualTo:
              lBuilder.Append(" >= ").Append("\"").Append(currentConditionValues[0]).Append("\"");
              break;
            default:
              break;
          }
        } else {
          switch (currentCondition) {
            case DataGridViewFilterCondition.IsBlank:
              lBuilder.Append(" Is blank");
              break;
            case DataGridViewFilterCondition.IsNotBlank:
              lBuilder.Append(" Is not blank");
              break;
            default:
              break;
          }
        }
      } else { // Remove the last ",".
        // The trailing comma is dropped only when no condition text follows. For example, {a, b}
        // alone renders as ` "a", "b"`.
        if (lBuilder.Length > 0) {
          lBuilder.Remove(lBuilder.Length - 1, 1);
        }
      }

      return lBuilder.ToString();
    }

    #region Static methods

    /// <summary>
    /// Builds the range value &gt;= selected and value &lt; selected + 1 day, joined by AND. For a
    /// selected value at the start of a day, this matches every time on that day. The upper bound
    /// is a new DateTimeProperty constructed from the given one and then advanced with AddDays(1).
    /// </summary>
    static PropertyAndCondition GetDateTimeRangePropertyCondition(IPdmPropertyDefinition inPropertyDefinition, DateTimeProperty inDateTimeProperty) {
      PropertyFieldCondition lGreaterThanOrEquifToSelectedDate = new PropertyFieldCondition(inPropertyDefinition, PropertyOperator.GreaterThanOrEquals, inDateTimeProperty);
      DateTimeProperty lPlus24Hour = new DateTimeProperty(inDateTimeProperty);
      lPlus24Hour.Value = lPlus24Hour.Value.AddDays(1);
      PropertyFieldCondition lLessThan = new PropertyFieldCondition(inPropertyDefinition, PropertyOperator.LessThan, lPlus24Hour);
      PropertyAndCondition lPropertyDateRangeCondition = new PropertyAndCondition();
      lPropertyDateRangeCondition.AddCondition(lGreaterThanOrEquifToSelectedDate);
      lPropertyDateRangeCondition.AddCondition(lLessThan);
      return lPropertyDateRangeCondition;
    }

    /// <summary>
    /// Walks every column and skips it only when its filter is null and the search text is empty.
    /// Column clauses are ANDed, and global search matches are ORed across columns. Each group is
    /// added to the result only if it is non-empty, so with no filters and no search text the
    /// returned AND has no conditions. A processed column whose type is not listed in the switch
    /// throws NotSupportedException.
    /// </summary>
    public static PropertyLogicalCondition GetPropertyCondition(Dictionary<IPdmPropertyDefinition, DataGridViewFilter> inColumnFilters, String inGlobalSearchedText) {
      PropertyLogicalCondition lResult = new PropertyAndCondition();
      PropertyLogicalCondition lInFilterColumnCondition = new PropertyAndCondition();
      PropertyLogicalCondition lGlobalSearchCondition = new PropertyOrCondition();
      foreach (KeyValuePair<IPdmPropertyDefinition, DataGridViewFilter> lKey in inColumnFilters) {
        IPdmPropertyDefinition lPropertyDefinition = lKey.Key;
        DataGridViewFilter lFilter = lKey.Value;
        if (lFilter != null || !String.IsNullOrEmpty(inGlobalSearchedText)) {
          Property lInFilterPropertyValue = null;
          PropertyList lFilterPropertyList = new PropertyList();
          Property lGlobalSeacrhPropertyValue = null;
          switch (lPropertyDefinition.Type.TypeId) {
            case PropertyTypeId.Boolean:
              if (lFilter != null) {
                if (lFilter.CurrentConditionValues.Count > 0) {
                  // Condition operands are cast directly to the column's type (bool, int or string
                  // here), so an operand of another runtime type throws InvalidCastException.
                  // Boolean set strings count as true only when they are exactly "true"; any other
                  // string becomes false.
                  lInFilterPropertyValue = new BooleanProperty((bool)lFilter.CurrentConditionValues[0]);
                }
                foreach (string lCurrentFilter in lFilter.FilteringStrings) {
                  lFilterPropertyList.Add(new BooleanProperty(lCurrentFilter == "true"));
                }
              }
              break;
            case PropertyTypeId.Integer:
            case PropertyTypeId.Enumeration:
            case PropertyTypeId.Classification:
            case PropertyTypeId.UserEnumeration:
            case PropertyTypeId.Short:
              if (lFilter != null) {
                if (lFilter.CurrentConditionValues.Count > 0) {
                  lInFilterPropertyValue = new IntegerProperty((int)lFilter.CurrentConditionValues[0]);
                }
                // Set strings that do not parse as int are dropped without error.
                foreach (string lCurrentFilter in lFilter.FilteringStrings) {
                  int lValue;
                  if (int.TryParse(lCurrentFilter, out lValue)) {
                    lFilterPropertyList.Add(new IntegerProperty(lValue));
                  }
                }
              }
              // Global search applies to integer-like columns only when the text parses as an int.
              // For example, "42" adds a clause, while "4a" adds nothing for this column.
              if (!String.IsNullOrEmpty(inGlobalSearchedText)) {
                int lintValue;
                if (int.TryParse(inGlobalSearchedText, out lintValue)) {
                  lGlobalSeacrhPropertyValue = new IntegerProperty(lintValue);
                }
              }
              break;
            case PropertyTypeId.LocalizableText:
              if (lFilter != null) {
                if (lFilter.CurrentConditionValues.Count > 0) {
                  lInFilterPropertyValue = new LocalizableTextProperty((string)lFilter.CurrentConditionValues[0]);
                }
                // Empty set strings are skipped, so they never become Equals clauses.
                foreach (string lCurrentFilter in lFilter.FilteringStrings) {
                  if (!String.IsNullOrEmpty(lCurrentFilter)) {
                    lFilterPropertyList.Add(new LocalizableTextProperty(lCurrentFilter));
                  }
                }
              }
              if (!String.IsNullOrEmpty(inGlobalSearchedText)) {
                lGlobalSeacrhPropertyValue = new LocalizableTextProperty(inGlobalSearchedText);
              }
              break;
            // Boolean and DateTime columns never produce a global search value; only the
            // integer-like and text types do.
            case PropertyTypeId.Text:
              if (lFilter != null) {
                if (lFilter.CurrentConditionValues.Count > 0) {
                  lInFilterPropertyValue = new TextProperty((string)lFilter.CurrentConditionValues[0]);
                }
                foreach (string lCurrentFilter in lFilter.FilteringStrings) {
                  if (!String.IsNullOrEmpty(lCurrentFilter)) {
                    lFilterPropertyList.Add(new TextProperty(lCurrentFilter));
                  }
                }
              }
              if (!String.IsNullOrEmpty(inGlobalSearchedText)) {
                lGlobalSeacrhPropertyValue = new TextProperty(inGlobalSearchedText);
              }
              break;
            case PropertyTypeId.DateTime:
              if (lFilter != null) {
                if (lFilter.CurrentConditionValues.Count > 0) {
                  // A DateTime operand is kept with a date-only format. A string operand is parsed
                  // as day/month/four-digit year under the "fr" culture. If parsing fails, the raw
                  // string is kept as a TextProperty, so the condition then compares text.
                  // Operands of any other type produce no condition clause.
                  Object lCurrentConditionValue = lFilter.CurrentConditionValues[0];
                  if (lCurrentConditionValue is DateTime) {
                    DateTime lDateTimefrconditionValue = (DateTime)lCurrentConditionValue;
                    lInFilterPropertyValue = new DateTimeProperty(new DateTimeWithFormat(lDateTimefrconditionValue, new DateTimeFormat(DateTimeFormatFlags.Date)));
                  } else {
                    string currentConditionStringValueValue = lFilter.CurrentConditionValues[0] as string;
                    if (currentConditionStringValueValue != null) {
                      DateTime parsedDate;
                      var ParseSucceeded = DateTime.TryParseExact(currentConditionStringValueValue, "dd/MM/yyyy", new CultureInfo("fr"),
                        DateTimeStyles.None, out parsedDate);
                      if (ParseSucceeded) {
                        DateTimeWithFormat lDateTimefrconditionValue = new DateTimeWithFormat(parsedDate, DateTimeFormatFlags.Date);
                        lInFilterPropertyValue = new DateTimeProperty(lDateTimefrconditionValue);
                      } else {
                        lInFilterPropertyValue = new TextProperty(currentConditionStringValueValue);
                      }
                    }
                  }
                }
                // Set strings are read with the same day/month/year format and become date
                // properties. Each one is later expanded into a whole-day range.
                foreach (string lCurrentFilter in lFilter.FilteringStrings) {
                  if (!String.IsNullOrEmpty(lCurrentFilter)) {
                    DateTime parsedDate;
                    bool ParseSucceeded = DateTime.TryParseExact(lCurrentFilter, "dd/MM/yyyy", new CultureInfo("fr"),
                     DateTimeStyles.None, out parsedDate);
                    DateTimeWithFormat lDateTimeWithFormat = new DateTimeWithFormat(parsedDate, DateTimeFormatFlags.Date);
                    lFilterPropertyList.Add(new DateTimeProperty(lDateTimeWithFormat));
                  }
                }
              }
              break;
            default:
              throw new NotSupportedException();
          }
          // Per column, the condition clause and the set matches are combined with OR, mirroring
          // the lResult1 || lResult2 logic in MeetFilterCriteria.
          PropertyLogicalCondition lInFilterColumnOrClauseCondition = null;
          if (lFilter != null) {
            PropertyCondition lInFilterConditionToAdd = null;
            PropertyLogicalCondition lFilteringConditionsToAdd = null;
            // A condition clause is built only when an operand value was produced above. The blank
            // tests ignore that operand and pass null as the field value.
            if (lInFilterPropertyValue != null) {
              if (lFilter.CurrentCondition == DataGridViewFilterCondition.IsBlank) {
                lInFilterConditionToAdd = new PropertyFieldCondition(lPropertyDefinition, PropertyOperator.Blank, null);
              } else if (lFilter.CurrentCondition == DataGridViewFilterCondition.IsNotBlank) {
                lInFilterConditionToAdd = new PropertyFieldCondition(lPropertyDefinition, PropertyOperator.NotBlank, null);
              } else {
                PropertyOperator? op = null;
                switch (lFilter.CurrentCondition) {
                  case DataGridViewFilterCondition.Contains:
                    op = PropertyOperator.Like;
                    break;
                  case DataGridViewFilterCondition.DoesNotContain:
                    op = PropertyOperator.NotLike;
                    break;
                  case DataGridViewFilterCondition.BeginsWith:
                    op = PropertyOperator.StartWith;
                    break;
                  case DataGridViewFilterCondition.EndsWith:
                    op = PropertyOperator.EndWith;
                    break;
                  case DataGridViewFilterCondition.Equals:
                    op = PropertyOperator.Equals;
                    break;
                  case DataGridViewFilterCondition.Different:
                    op = PropertyOperator.Different;
                    break;
                  case DataGridViewFilterCondition.IsLessThan:
                    op = PropertyOperator.LessThan;
                    break;
                  case DataGridViewFilterCondition.IsLessThanOrEqualTo:
                    op = PropertyOperator.LessThanOrEquals;
                    break;
                  case DataGridViewFilterCondition.IsGreaterThan:
                    op = PropertyOperator.GreaterThan;
                    break;
                  case DataGridViewFilterCondition.IsGreaterThanOrEqualTo:
                    op = PropertyOperator.GreaterThanOrEquals;
                    break;
                  default:
                    break;
                }
                // An operand paired with a condition not mapped above (for example None) is
                // rejected with an exception rather than being ignored.
                if (op == null) {
                  throw new Exception(String.Format("Filter condition {0} is not treated", lFilter.CurrentCondition));
                }
                // Equality on a date is widened to the whole-day range, so a stored value with a
                // time of day still matches its date.
                if (op == PropertyOperator.Equals) {
                  DateTimeProperty lInFilterPropertyDateValue = lInFilterPropertyValue as DateTimeProperty;
                  if (lInFilterPropertyDateValue != null) {
                    lInFilterConditionToAdd = GetDateTimeRangePropertyCondition(lPropertyDefinition, lInFilterPropertyDateValue);
                  } else {
                    lInFilterConditionToAdd = new PropertyFieldCondition(lPropertyDefinition, op.Value, lInFilterPropertyValue);
                  }
                } else {
                  lInFilterConditionToAdd = new PropertyFieldCondition(lPropertyDefinition, op.Value, lInFilterPropertyValue);
                }
              }
            }

            // Each set value is an exact alternative. Dates become day ranges and all other values
            // become Equals clauses, all joined by OR.
            if (!lFilterPropertyList.IsEmpty) {
              lFilteringConditionsToAdd = new PropertyOrCondition();
              foreach (Property lPropertyValue in lFilterPropertyList) {
                DateTimeProperty lDateTimePropertyValue = lPropertyValue as DateTimeProperty;
                if (lDateTimePropertyValue != null) {
                  PropertyAndCondition lDayCondition = GetDateTimeRangePropertyCondition(lPropertyDefinition, lDateTimePropertyValue);
                  (lFilteringConditionsToAdd as PropertyOrCondition).AddCondition(lDayCondition);
                } else {
                  PropertyFieldCondition lCondition = new PropertyFieldCondition(lPropertyDefinition, PropertyOperator.Equals, lPropertyValue);
                  (lFilteringConditionsToAdd as PropertyOrCondition).AddCondition(lCondition);
                }
              }
            }

            // This OR is created for every non-null filter. A filter that produced neither a
            // condition nor set values still adds an empty OR clause to the column group.
            lInFilterColumnOrClauseCondition = new PropertyOrCondition();
            if (lInFilterConditionToAdd != null) {
              lInFilterColumnOrClauseCondition.AddCondition(lInFilterConditionToAdd);
            }
            if (lFilteringConditionsToAdd != null) {
              lInFilterColumnOrClauseCondition.AddCondition(lFilteringConditionsToAdd);
            }
          }

          PropertyFieldCondition lGlobalSearchFieldCondition = null;
          // Global search always uses Like on every column that produced a search value,
          // independent of that column's own filter.
          if (!String.IsNullOrEmpty(inGlobalSearchedText) && lGlobalSeacrhPropertyValue != null) {
            lGlobalSearchFieldCondition = new PropertyFieldCondition(lPropertyDefinition, PropertyOperator.Like, lGlobalSeacrhPropertyValue);
          }

          if (lInFilterColumnOrClauseCondition != null) {
            lInFilterColumnCondition.AddCondition(lInFilterColumnOrClauseCondition);
          }
          if (lGlobalSearchFieldCondition != null) {
            lGlobalSearchCondition.AddCondition(lGlobalSearchFieldCondition);
          }
        }
      }

      // Empty groups are left out so they add no clause to the result.
      if (!lInFilterColumnCondition.Conditions.IsEmpty) {
        lResult.AddCondition(lInFilterColumnCondition);
      }
      if (!lGlobalSearchCondition.Conditions.IsEmpty) {
        lResult.AddCondition(lGlobalSearchCondition);
      }

      return lResult;
    }

    #endregion Static methods
  }
}
