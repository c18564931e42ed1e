/*
 * Saves the values of the controls inside an EnhancedContainer to Config and restores them, along
 * with each control's list of recent values. RestoreValues and SaveValues walk the control tree
 * from the container and hand each IPresettableControl to RestoreValue or SaveValue. Both build
 * the same settings key: the control's Name prefixed by each parent's Name up to the container,
 * joined with dots. Config entries are grouped under the container's runtime type. Recent values
 * sit under that key plus ".0", ".1" and so on, and reading stops at the first index that is
 * missing.
 */
using System;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
    /// <summary>
    /// All state is held in Config, so the public entry points can be called in any order and at
    /// any time.
    /// </summary>
    internal static class ValuePreseter
    {
        /// <summary>
        /// Restores the container's own value first, if the container itself is presettable, and
        /// then every presettable descendant, in the order of the Controls collections.
        /// </summary>
        public static void RestoreValues(EnhancedContainer inEnhancedContainer)
        {
            // Preset the EnhancedContainer itself
            if (inEnhancedContainer is IPresettableControl)
            {
                // The container reaches RestoreValue as its own preset, which makes RestoreValue
                // use the fixed key "EnhancedContainerPresetValue" for it.
                RestoreValue(inEnhancedContainer, (IPresettableControl)inEnhancedContainer);
            }
            // Descendants are visited through the overload below, which always passes the same
            // container so that every key is built relative to it.
            RestoreValues(inEnhancedContainer, inEnhancedContainer.Controls);
        }

        /// <summary>
        /// A control that is not presettable is only a pass-through: its children are searched. A
        /// presettable control is restored, and its children are visited only when it is also an
        /// IPresettableContainerControl. This keeps the inner parts of composite presettable
        /// controls from being restored separately.
        /// </summary>
        private static void RestoreValues(EnhancedContainer inEnhancedContainer, Control.ControlCollection inControls)
        {
            foreach (Control ctrl in inControls)
            {
                IPresettableControl presetCtrl = ctrl as IPresettableControl;
                if (presetCtrl == null)
                {
                    // Recursing through plain containers such as panels lets nested controls be
                    // found, and the panel names still become part of the key.
                    RestoreValues(inEnhancedContainer, ctrl.Controls);
                }
                else
                {
                    RestoreValue(inEnhancedContainer, presetCtrl);

                    // A presettable control restores its own value first. Its children are
                    // restored afterwards, so when both touch the same state the child's stored
                    // value is the one that remains.
                    if (ctrl is IPresettableContainerControl)
                    {
                        RestoreValues(inEnhancedContainer, ctrl.Controls);
                    }
                }
            }
        }

        /// <summary>
        /// Gives one control its stored value when the container allows it, and otherwise falls
        /// back to the control's default. It then loads the control's recent values. A stored entry
        /// is deleted from Config when it cannot be read as the control's PresetValueType or when
        /// the control rejects it, so the same bad entry is not met again. A PresetValueType other
        /// than string, bool, int or double throws.
        /// </summary>
        internal static void RestoreValue(EnhancedContainer inEnhancedContainer, IPresettableControl inPreset)
        {
            // The scope selector is disposed when the using block ends, so the Domain scope covers
            // only the Config calls inside it.
            using (new ConfigurationScopeSelector(ConfigurationScope.Domain))
            {
                Type dialType;
                string ctrlName = string.Empty;
                // Determine control full name
                dialType = inEnhancedContainer.GetType();
                // Reference comparison: only the container's own instance gets the fixed key, and
                // any child gets its dotted path.
                if (inPreset == inEnhancedContainer)
                {
                    ctrlName = "EnhancedContainerPresetValue";
                }
                else
                {
                    // Example: a TextBox "txtName" inside a GroupBox "grp" that sits directly in
                    // the container gets the key "grp.txtName". If the loop runs out of parents
                    // without reaching the container, the key includes every ancestor up to the
                    // top-level control.
                    ctrlName = ((Control)inPreset).Name;
                    Control ctrl = ((Control)inPreset).Parent;
                    while (ctrl != inEnhancedContainer && ctrl != null)
                    {
                        ctrlName = ctrl.Name + "." + ctrlName;
                        ctrl = ctrl.Parent;
                    }
                }

                // When the container declines, the current value is left as it is, not even reset
                // to the default, although recent values below are still restored.
                if (inEnhancedContainer.RestoresControlValue(inPreset))
                {
                    Type presettableType = inPreset.PresetValueType;

                    // A control that does not preset its value is reset to its default instead of
                    // being left with whatever it held.
                    if (inPreset.PresetsValue)
                    {
                        // A missing entry is normal on first use. It only applies the default and
                        // deletes nothing.
                        if (!Config.ValueExists(dialType, ctrlName))
                        {
                            SetDefaultValue(inPreset);
                        }
                        else if (presettableType == typeof(System.String))
                        {
                            string value;
                            // The type check and the read happen in one call. A stored value of
                            // the wrong type takes the else branch, and the entry is deleted.
                            if (Config.IsStringValue(dialType, ctrlName, out value))
                            {
                                // SetPresetValue returning false means the control refused a value
                                // of the right type, for example one that is no longer among its
                                // choices. The entry is then dropped as well.
                                if (!inPreset.SetPresetValue(value))
                                {
                                    // Delete the bad entry from the settings.
                                    Config.DeleteValue(dialType, ctrlName);
                                    SetDefaultValue(inPreset);
                                }
                            }
                            else
                            {
                                // Delete the bad entry from the settings.
                                Config.DeleteValue(dialType, ctrlName);
                                SetDefaultValue(inPreset);
                            }
                        }
                        else if (presettableType == typeof(bool))
                        {
                            bool value;
                            // The bool, int and double branches below follow the same read,
                            // validate and delete pattern as the string branch.
                            if (Config.IsBoolValue(dialType, ctrlName, out value))
                            {
                                if (!inPreset.SetPresetValue(value))
                                {
                                    // Delete the bad entry from the settings.
                                    Config.DeleteValue(dialType, ctrlName);
                                    SetDefaultValue(inPreset);
                                }
                            }
                            else
                            {
                                // Delete the bad entry from the settings.
                                Config.DeleteValue(dialType, ctrlName);
                                SetDefaultValue(inPreset);
                            }
                        }
                        else if (presettableType == typeof(int))
                        {
                            int value;
                            if (Config.IsIntValue(dialType, ctrlName, out value))
                            {
                                if (!inPreset.SetPresetValue(value))
                                {
                                    // Delete the bad entry from the settings.
                                    Config.DeleteValue(dialType, ctrlName);
                                    SetDefaultValue(inPreset);
                                }
                            }
                            else
                            {
                                // Delete the bad entry from the settings.
                                Config.DeleteValue(dialType, ctrlName);
                                SetDefaultValue(inPreset);
                            }
                        }
                        else if (presettableType == typeof(double))
                        {
                            double value;
                            if (Config.IsDoubleValue(dialType, ctrlName, out value))
                            {
                                if (!inPreset.SetPresetValue(value))
                                {
                                    // Delete the bad entry from the settings.
                                    Config.DeleteValue(dialType, ctrlName);
                                    SetDefaultValue(inPreset);
                                }
                            }
                            else
                            {
                                // Delete the bad entry from the settings.
                                Config.DeleteValue(dialType, ctrlName);
                                SetDefaultValue(inPreset);
                            }
                        }
                        else
                        {
                            // Reached only after PresetsValue was true and a stored entry existed.
                            // A control without a stored value never gets here, whatever its type.
                            throw new Exception("Unknown presettable type.");
                        }
                    }
                    else
                    {
                        // The default is applied every time, so a non-persisting control starts
                        // from a known state on each restore.
                        SetDefaultValue(inPreset);
                    }
                }

                // Restore recent values
                IRecentValuesPresettableControl recentPreset = inPreset as IRecentValuesPresettableControl;
                // Recent values are independent of RestoresControlValue and PresetsValue. Only
                // PresetsRecentValues decides whether they are loaded.
                if (recentPreset != null && recentPreset.PresetsRecentValues)
                {
                    List<object> recentValues = GetRecentValues(recentPreset);

                    // A null result means nothing is stored, and in that case the control's
                    // current recent list is not replaced.
                    if (recentValues != null)
                    {
                        recentPreset.SetRecentPresetValues(recentValues);
                    }
                }
            }
        }

        /// <summary>
        /// Controls that do not implement IDefaultValueProviderControl are left unchanged, so
        /// "setting the default" does nothing for them.
        /// </summary>
        private static void SetDefaultValue(IPresettableControl inPreset)
        {
            IDefaultValueProviderControl defaultValue = inPreset as IDefaultValueProviderControl;
            
            if (defaultValue != null)
            {
                defaultValue.SetDefaultValue();
            }
        }

        /// <summary>
        /// Reads the recent values as an ordered list, index 0 first. It returns null when no
        /// enclosing EnhancedContainer is found or when neither the base key nor its ".0" entry
        /// exists. Otherwise it returns a list, which may be empty if entry ".0" cannot be read as
        /// the expected type.
        /// </summary>
        private static List<object> GetRecentValues(IRecentValuesPresettableControl inRecentPreset)
        {
            using (new ConfigurationScopeSelector(ConfigurationScope.Domain))
            {
                Type dialType;
                string ctrlName = "";

                // The container is found again from the control rather than passed in, so the key
                // is built the same way as in RestoreValue and SaveValue only if this search
                // returns the same container.
                EnhancedContainer enhancedContainer = EnhancedContainer.SearchEnhancedContainer((Control)inRecentPreset);
                if (enhancedContainer == null)
                    return null;

                // Determine control full name
                dialType = enhancedContainer.GetType();
                ctrlName = ((Control)inRecentPreset).Name;
                Control ctrl = ((Control)inRecentPreset).Parent;
                while (ctrl != enhancedContainer && ctrl != null)
                {
                    ctrlName = ctrl.Name + "." + ctrlName;
                    ctrl = ctrl.Parent;
                }

                // Checking the base key as well as ".0" means a control with a saved value but no
                // recent list still enters the loops below and gets an empty list back.
                if (!Config.ValueExists(dialType, ctrlName) && !Config.ValueExists(dialType, ctrlName + ".0"))
                {
                    return null;
                }
                else
                {
                    Type presettableType = inRecentPreset.PresetValueType;

                    if (presettableType == typeof(System.String))
                    {
                        if (inRecentPreset != null)
                        {
                            string temp_String;
                            List<object> returnValues = new List<object>();
                            int currentIndex = 0;
                            string fullName = "";
                            // Indices must be contiguous. Example: entries ".0", ".1" and ".3"
                            // give two values, because the read of ".2" fails and ends the loop,
                            // so ".3" is never read.
                            while (true)
                            {
                                fullName = ctrlName + "." + currentIndex.ToString();
                                if (!Config.IsStringValue(dialType, fullName, out temp_String))
                                {
                                    break;
                                }

                                // Empty strings are not kept. DeleteRecentValue removes the entry
                                // and moves each later one down by one.
                                if (temp_String == "")
                                {
                                    // Delete the bad entry from the settings.
                                    DeleteRecentValue(dialType, ctrlName, currentIndex);
                                    // currentIndex is not increased here, so the entry that was
                                    // just moved into this index is read next. Example: ".0"="a",
                                    // ".1"="", ".2"="b" gives ["a","b"], and "b" is stored as ".1"
                                    // afterwards.
                                    continue;
                                }

                                returnValues.Add(temp_String);

                                currentIndex++;
                            }
                            return returnValues;
                        }
                    }
                    else if (presettableType == typeof(bool))
                    {
                        if (inRecentPreset != null)
                        {
                            bool temp_Bool;
                            List<object> returnValues = new List<object>();
                            int currentIndex = 0;
                            string fullName = "";
                            // Unlike the string branch, the bool, int and double loops delete
                            // nothing. They stop at the first entry that cannot be read as the
                            // type.
                            while (true)
                            {
                                fullName = ctrlName + "." + currentIndex.ToString();
                                if (!Config.IsBoolValue(dialType, fullName, out temp_Bool))
                                {
                                    break;
                                }

                                returnValues.Add(temp_Bool);

                                currentIndex++;
                            }
                            return returnValues;
                        }
                    }
                    else if (presettableType == typeof(int))
                    {
                        if (inRecentPreset != null)
                        {
                            int temp_Int;
                            List<object> returnValues = new List<object>();
                            int currentIndex = 0;
                            string fullName = "";
                            while (true)
                            {
                                fullName = ctrlName + "." + currentIndex.ToString();
                                if (!Config.IsIntValue(dialType, fullName, out temp_Int))
                                {
                                    break;
                                }

                                returnValues.Add(temp_Int);

                                currentIndex++;
                            }
                            return returnValues;
                        }
                    }
                    else if (presettableType == typeof(double))
                    {
                        if (inRecentPreset != null)
                        {
                            double temp_Double;
                            List<object> returnValues = new List<object>();
                            int currentIndex = 0;
                            string fullName = "";
                            while (true)
                            {
                                fullName = ctrlName + "." + currentIndex.ToString();
                                if (!Config.IsDoubleValue(dialType, fullName, out temp_Double))
                                {
                                    break;
                                }

                                returnValues.Add(temp_Double);

                                currentIndex++;
                            }
                            return returnValues;
                        }
                    }
                    else
                    {
                        throw new Exception("Unknown presettable type.");
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Mirrors RestoreValues: the container's own value is saved first, then its descendants,
        /// with the same keys RestoreValues reads.
        /// </summary>
        public static void SaveValues(EnhancedContainer inEnhancedContainer)
        {
            // Preset the EnhancedContainer itself
            if (inEnhancedContainer is IPresettableControl)
            {
                SaveValue(inEnhancedContainer, inEnhancedContainer);
            }
            SaveValues(inEnhancedContainer, inEnhancedContainer.Controls);
        }

        /// <summary>
        /// The same traversal rule as the restore overload: descend through plain controls, and go
        /// into a presettable control only when it is an IPresettableContainerControl.
        /// </summary>
        private static void SaveValues(EnhancedContainer inEnhancedContainer, Control.ControlCollection inControls)
        {
            for (int i = 0; i < inControls.Count; ++i)
            {
                Control ctrl = inControls[i];
                IPresettableControl prePset = ctrl as IPresettableControl;
                if (prePset == null)
                {
                    // The Count check only avoids an empty recursive call. Leaving it out would
                    // not change the result.
                    if (ctrl.Controls.Count != 0)
                        SaveValues(inEnhancedContainer, ctrl.Controls);
                }
                else
                {
                    SaveValue(inEnhancedContainer, ctrl);

                    if ((ctrl is IPresettableContainerControl) && ctrl.Controls.Count != 0)
                    {
                        SaveValues(inEnhancedContainer, ctrl.Controls);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one control's value and recent values to Config under its dotted key. It does
        /// nothing for a control that persists neither, for a child with an empty Name, and for a
        /// null value. A PresetValueType outside string, bool, int and double throws.
        /// </summary>
        internal static void SaveValue(EnhancedContainer inEnhancedContainer, Control inControl)
        {
            using(new ConfigurationScopeSelector(ConfigurationScope.Domain))
            {
                Type dialType;
                string ctrlName;

                IPresettableControl presetValue = inControl as IPresettableControl;
                IRecentValuesPresettableControl presetRecentValues = presetValue as IRecentValuesPresettableControl;

                // It continues when either the control presets its value or it presets recent
                // values. Only a control that does neither returns here.
                if (presetValue == null || !presetValue.PresetsValue)
                {
                    if (presetRecentValues == null || !presetRecentValues.PresetsRecentValues)
                        return;
                }

                // Determine control full name
                dialType = inEnhancedContainer.GetType();
                // The container's own instance uses the same fixed key that RestoreValue reads.
                if (inControl == inEnhancedContainer)
                {
                    ctrlName = "EnhancedContainerPresetValue";
                }
                else
                {
                    ctrlName = inControl.Name;

                    // Without a Name the key would begin with "." or be empty, so unnamed child
                    // controls are not saved at all. Named parents with empty names are not
                    // checked in the loop.
                    if (string.IsNullOrEmpty(ctrlName))
                    {
                        return;
                    }

                    Control ctrl = inControl.Parent;
                    while (ctrl != inEnhancedContainer && ctrl != null)
                    {
                        ctrlName = ctrl.Name + "." + ctrlName;
                        ctrl = ctrl.Parent;
                    }
                }

                Type presettableType = presetValue.PresetValueType;
                // Save preset value
                if (presetValue != null && presetValue.PresetsValue)
                {
                    object value = presetValue.GetPresetValue();
                    // A null value leaves the previous stored entry untouched and also skips
                    // saving the recent values.
                    if(value == null)
                    {
                        return;
                    }
                    // The type is chosen from PresetValueType, not from the runtime type of value.
                    // In the branches below the unboxing cast needs the boxed value to be exactly
                    // that type, or an InvalidCastException is thrown.
                    if (presettableType == typeof(System.String))
                    {
                        System.String tempString = value as System.String;

                        if (tempString == null)
                        {
                            return;
                        }

                        Config.SetStringValue(dialType, ctrlName, tempString);
                    }
                    else if (presettableType == typeof(bool))
                    {
                        Config.SetBoolValue(dialType, ctrlName, (bool)value);
                    }
                    else if (presettableType == typeof(int))
                    {
                        Config.SetIntValue(dialType, ctrlName, (int)value);
                    }
                    else if (presettableType == typeof(double))
                    {
                        Config.SetDoubleValue(dialType, ctrlName, (double)value);
                    }
                    else
                    {
                        throw new Exception("Unknown preset type.");
                    }
                }

                // Save recent values
                if (presetRecentValues != null && presetRecentValues.PresetsRecentValues)
                {
                    // Each value is written to "<key>.<i>". After the loop, DeleteRecentValues
                    // removes entries from index values.Count upward. Example: five entries were
                    // saved before and three are saved now, so ".3" and ".4" are deleted.
                    if (presettableType == typeof(System.String))
                    {
                        List<object> values = presetRecentValues.GetRecentPresetValues();

                        // Save
                        int i= 0;
                        for (; i < values.Count; ++i)
                        {
                            System.String tempString = values[i] as System.String;

                            // Null or empty strings are not written, but i still advances for
                            // them. The cleanup after the loop starts at values.Count.
                            if (tempString == null || tempString == "")
                            {
                                continue;
                            }

                            Config.SetStringValue(dialType, ctrlName + "." + i.ToString(), tempString);
                        }

                        // Deletes obsolete values
                        DeleteRecentValues(dialType, ctrlName, i);
                    }
                    else if (presettableType == typeof(bool))
                    {
                        List<object> values = presetRecentValues.GetRecentPresetValues();

                        // Save
                        int i = 0;
                        for (; i < values.Count; ++i)
                        {
                            Config.SetBoolValue(dialType, ctrlName + "." + i.ToString(), (bool)values[i]);
                        }

                        // Deletes obsolete values
                        DeleteRecentValues(dialType, ctrlName, i);
                    }
                    else if (presettableType == typeof(int))
                    {
                        List<object> values = presetRecentValues.GetRecentPresetValues();

                        // Save
                        int i = 0;
                        for (; i < values.Count; ++i)
                        {
                            Config.SetIntValue(dialType, ctrlName + "." + i.ToString(), (int)values[i]);
                        }

                        // Deletes obsolete values
                        DeleteRecentValues(dialType, ctrlName, i);
                    }
                    else if (presettableType == typeof(double))
                    {
                        List<object> values = presetRecentValues.GetRecentPresetValues();

                        // Save
                        int i = 0;
                        for (; i < values.Count; ++i)
                        {
                            Config.SetDoubleValue(dialType, ctrlName + "." + i.ToString(), (double)values[i]);
                        }

                        // Deletes obsolete values
                        DeleteRecentValues(dialType, ctrlName, i);
                    }
                    else
                    {
                        throw new Exception("Unknown preset type.");
                    }
                }
            }
        }

        /// <summary>
        /// Removes one indexed entry and closes the gap by renaming every later contiguous entry
        /// down by one. Example: deleting index 1 of ".0" to ".3" renames ".2" to ".1" and ".3" to
        /// ".2".
        /// </summary>
        private static void DeleteRecentValue(Type inDialType, string inCtrlName, int inIndex)
        {
            Config.DeleteValue(inDialType, inCtrlName + "." + inIndex.ToString());

            // The loop stops at the first missing index, so entries past a gap are not moved.
            for (int i = inIndex + 1; Config.ValueExists(inDialType, inCtrlName + "." + i.ToString()); ++i)
            {
                Config.RenameValue(inDialType, inCtrlName + "." + i.ToString(), inCtrlName + "." + (i - 1).ToString());
            }
        }

        /// <summary>
        /// Deletes "&lt;key&gt;.&lt;start&gt;", "&lt;key&gt;.&lt;start+1&gt;" and so on, until the
        /// first index that does not exist. With a start index of 0 it clears a whole contiguous
        /// list.
        /// </summary>
        private static void DeleteRecentValues(Type inDialType, string inCtrlName, int inStartIndex)
        {
            int i = inStartIndex;
            string name = "";
            while (true)
            {
                name = inCtrlName + "." + i.ToString();

                // Stopping at the first missing index matches how the lists are read, since
                // entries past a gap are never loaded.
                if (Config.ValueExists(inDialType, name))
                {
                    Config.DeleteValue(inDialType, name);
                }
                else
                    return;
                ++i;
            }
        }
    }
}
