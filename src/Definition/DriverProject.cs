/*
 * Keeps three lists of parameter values for the connected driver consistent with each other.
 * DriverValueList holds the values read from the driver and InterfaceValueList the values shown
 * and edited. ModifyValuesList holds the entries found to differ when the two are compared through
 * DriverVal.IsUnEqualValue. Definitions come from ParameterList, loaded by ReadXmlParams from an
 * entry of Project.ParaLibZip chosen by GetFilePath. ReadDriverValues refills the value lists over
 * Modbus, EditDriverParamValue validates and applies user edits, and ParameterCompare formats the
 * pending changes. ParameterList must be loaded before InitByXmlParams, ValueParse or
 * ParameterCompare can find anything.
 */
using System.Collections.Generic;
using System;
using StepDriver.ModbusComm;

using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace StepDriver.Definition
{
    class DriverProject
    {
        /// <summary>
        /// Values read from the driver or loaded from vals; this is the baseline that edits are
        /// compared against.
        /// </summary>
        internal List<DriverVal> DriverValueList = new List<DriverVal>();

        /// <summary>
        /// 客户端目前参数值列表
        /// </summary>
        internal List<DriverVal> InterfaceValueList = new List<DriverVal>();

        /// <summary>
        /// Pending edits, rebuilt by RefreshModify and kept up to date entry by entry by
        /// UpdateModifiedParas and ReadDriverValues.
        /// </summary>
        internal List<DriverVal> ModifyValuesList = new List<DriverVal>();

        /// <summary>
        /// 所有参数结构体及其他静态参数信息
        /// </summary>
        internal AllDriverParams ParameterList = new AllDriverParams();

        /// <summary>
        /// 驱动器型号
        /// </summary>
        internal DriveModel Model = new DriveModel();

        /// <summary>
        /// 初始化列表
        /// </summary>
        /// <param name="vals"></param>
        internal void InitModifyAndDriver(List<DriverVal> vals)
        {
            // Only these two lists are emptied; InterfaceValueList is kept, so each incoming value
            // is checked against the shown values still in place. A null or empty vals falls back
            // to the XML defaults.
            ModifyValuesList.Clear();
            DriverValueList.Clear();
            if (vals == null || vals.Count == 0)
            {
                InitByXmlParams();
            }
            else
            {
                vals.ForEach(i =>
                {
                    DriverValueList.Add(new DriverVal(i.SerialNum, i.Value));
                    // Takes the first InterfaceValueList entry for which i.IsUnEqualValue returns
                    // true and adds a new DriverVal copied from it.
                    int j = InterfaceValueList.FindIndex(i.IsUnEqualValue);
                    if (j == -1) return;
                    ModifyValuesList.Add(new DriverVal(InterfaceValueList[j].SerialNum, InterfaceValueList[j].Value));
                });
            }
        }

        internal void InitByXmlParams()
        {
            ModifyValuesList.Clear();
            InterfaceValueList.Clear();
            DriverValueList.Clear();
            // "P" is a substring test, so every serial containing 'P' is seeded with its XML
            // default in both lists. The two lists therefore start equal, and ModifyValuesList
            // starts empty.
            ParameterList.GetGroupParams("P").ForEach(p =>
            {
                DriverValueList.Add(new DriverVal(p.SerialNum, p.DefaultVal));
                InterfaceValueList.Add(new DriverVal(p.SerialNum, p.DefaultVal));
            });
        }

        internal List<DifParaData> ParameterCompare()
        {
            List<DifParaData> diffParas = new List<DifParaData>();
            // Sorting first makes the returned rows follow the order Utility.SortList gives the
            // pending edits.
            Utility.SortList(ModifyValuesList);
            ModifyValuesList.ForEach(t =>
            {
                int driveIndex = DriverValueList.FindIndex(d => d.SerialNum.Equals(t.SerialNum));
                // An edit with no driver value or no definition is skipped rather than reported.
                if (driveIndex == -1) return;
                int paraIndex = this.ParameterList.Paras.FindIndex(p => p.SerialNum.Equals(t.SerialNum));
                if (paraIndex == -1) return;
                // Both values are formatted by Utility.GetValue against the same definition, so
                // each row pairs the driver's value with the edited one in the same display form.
                string val = Utility.GetValue(this.ParameterList.Paras[paraIndex], this.DriverValueList[driveIndex].Value);
                string editval = Utility.GetValue(this.ParameterList.Paras[paraIndex], t.Value);
                DifParaData dif = new DifParaData(t.SerialNum, this.ParameterList.Paras[paraIndex].Name, val, editval);
                diffParas.Add(dif);
            });
            return diffParas;
        }

        internal List<DriverParam> GetMonitorParams()
        {
            List<DriverParam> list = new List<DriverParam>();
            // Collects the visible parameters for each MonitorGroup name in turn. Because grouping
            // is a substring test, a serial that contains two group names appears twice.
            foreach (string s in Enum.GetNames(typeof(MonitorGroup)))
            {
                list.AddRange(ParameterList.GetGroupParams(s).FindAll(p => !p.IsHide));
            }
            return list;
        }

        internal void ReadXmlParams(string driverType, string driverVer)
        {
            // A null or empty type falls back to the AllParams library.
            if (string.IsNullOrEmpty(driverType)) driverType = "AllParams";
            string filepath = GetFilePath(driverType, driverVer);
            // An empty path from GetFilePath, or any path not listed in the zip, switches to
            // ParameterLibrary/AllParams.xml and records that type in DriverInfo.Model.
            if (!IsExist(filepath))
            {
                DriverInfo.Model.DriverType = "AllParams";
                driverType = "AllParams";
                filepath = string.Format("ParameterLibrary/{0}.xml", driverType);
            }
            ParameterList.ReadAllParaXml(filepath);
        }

        private bool IsExist(string filepath)
        {
            // An exact, case-sensitive match against the zip's entry names.
            ReadOnlyCollection<string> list = Project.ParaLibZip.EntryFileNames;
            return list.Contains(filepath);
        }

        internal ErrCode ReadDriverValues(ParameterGroup group, Action<int> processbarNotify = null)
        {
            // All rebuilds both lists. For a single group, only entries whose serial contains the
            // group name are dropped and the rest are kept. FindAll creates new list objects, so
            // references held elsewhere to the old lists no longer follow these fields.
            if (group == ParameterGroup.All)
            {
                DriverValueList.Clear();
                InterfaceValueList.Clear();
            }
            else
            {
                DriverValueList = DriverValueList.FindAll(item => !item.SerialNum.Contains(group.ToString()));
                InterfaceValueList = InterfaceValueList.FindAll(item => !item.SerialNum.Contains(group.ToString()));
            }

            List<DriverVal> list;
            ErrCode errCode = Modbus.MultipleRead(ParameterList.GetGroupParams(group.ToString()), out list, processbarNotify);
            // Returns before refilling, so after a failed read the group's entries stay removed
            // from both lists and ModifyValuesList is unchanged.
            if (errCode != ErrCode.Success) return errCode;

            list.ForEach(p =>
            {
                DriverValueList.Add(new DriverVal(p.SerialNum, p.Value));
                InterfaceValueList.Add(new DriverVal(p.SerialNum, p.Value));
                // A freshly read value discards any pending edit for the same serial, since the
                // shown value has just been overwritten.
                int i = ModifyValuesList.FindIndex(m => m.SerialNum.Equals(p.SerialNum));
                if (i != -1)
                {
                    ModifyValuesList.RemoveAt(i);
                }
            });

            Utility.SortList(ModifyValuesList);
            Utility.SortList(DriverValueList);
            Utility.SortList(InterfaceValueList);
            // Sorting happens before DriverInfo.InformationProcessing and the ReadWriteRefresh
            // notification, so both see the lists in their final order.
            DriverInfo.InformationProcessing(this);
            NotifyManager.ReadWriteRefresh.Notify();

            return errCode;
        }

        /// <summary>
        /// Returns false with errMsg set and changes nothing when the text fails ValueParse.
        /// Otherwise the pending-edit list is updated first and then the shown value;
        /// DriverValueList itself is not changed.
        /// </summary>
        internal bool EditDriverParamValue(string serialNum, string val, out string errMsg)
        {
            if (!ValueParse(serialNum, val, out int realval, out errMsg)) return false;
            // ====内存中参数值表和修改表更改==========================================================
            var driverVal = new DriverVal { SerialNum = serialNum, Value = realval };
            UpdateModifiedParas(driverVal);
            ParamsListUpdate(InterfaceValueList, driverVal);
            return true;
        }

        /// <summary>
        /// 判断参数设置是否合法
        /// </summary>
        private bool ValueParse(string serialNum, string val, out int realval, out string errMsg)
        {
            // The outputs are set first so every return path leaves them assigned; errMsg stays
            // null on success.
            realval = 0;
            errMsg = null;
            int index = this.ParameterList.Paras.FindIndex(p => p.SerialNum.Equals(serialNum));
            if (index == -1)
            {
                errMsg = Lang.Tr("不存在该参数");
                return false;
            }
            else
            {
                try
                {
                    // Hex parameters take base-16 text, so "1A" gives 26; other parameters use
                    // int.Parse. Bad format or overflow throws and is handled by the catch below.
                    realval = this.ParameterList.Paras[index].IsHex ? Convert.ToInt32(val, 16) : int.Parse(val);
                    int min = this.ParameterList.Paras[index].Min;
                    int max = this.ParameterList.Paras[index].Max;
                    // Both bounds are inclusive: with Min 0 and Max 100, "100" passes and "101"
                    // fails.
                    if (realval < min || realval > max)
                    {
                        errMsg = Lang.Tr("设置值超出范围！！！");
                        return false;
                    }
                    return true;
                }
                catch (Exception)
                {
                    errMsg = Lang.Tr("设置值设置错误！！！");
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes a value into both the driver list and the shown list, then rebuilds the pending
        /// list from scratch.
        /// </summary>
        internal void Update(DriverVal driverVal)
        {
            ParamsListUpdate(DriverValueList, driverVal);
            ParamsListUpdate(InterfaceValueList, driverVal);
            RefreshModify();
        }

        internal void RefreshModify()
        {
            // For each shown value, an entry is added when some DriverValueList item makes its
            // IsUnEqualValue return true.
            ModifyValuesList.Clear();
            InterfaceValueList.ForEach(i =>
            {
                int j = DriverValueList.FindIndex(i.IsUnEqualValue);
                if (j != -1)
                {
                    ModifyValuesList.Add(new DriverVal(i.SerialNum, i.Value));
                }
            });
        }

        /// <summary>
        /// 参数列表更新
        /// </summary>
        /// <param name="paramsList"></param>
        /// <param name="para"></param>
        private static void ParamsListUpdate(List<DriverVal> paramsList, DriverVal para)
        {
            // Only the first entry for which para.IsUnEqualValue returns true is changed. When
            // none does, the list is left as it is and nothing is added.
            int j = paramsList.FindIndex(para.IsUnEqualValue);
            if (j == -1) return;
            paramsList[j].Value = para.Value;
        }

        /// <summary>
        /// 参数修改列表更新
        /// </summary>
        /// <param name="driverVal"></param>
        private void UpdateModifiedParas(DriverVal driverVal)
        {
            // Matches by serial number. A serial not yet pending is added only when
            // DriverValueList has an entry for which IsUnEqualValue returns true. A serial already
            // pending takes the new value and is removed once no entry does.
            int index = this.ModifyValuesList.FindIndex(item => item.SerialNum == driverVal.SerialNum);
            if (index == -1)
            {
                if (this.DriverValueList.Exists(driverVal.IsUnEqualValue)) this.ModifyValuesList.Add(driverVal);
            }
            else
            {
                this.ModifyValuesList[index].Value = driverVal.Value;
                if (!this.DriverValueList.Exists(driverVal.IsUnEqualValue))
                    this.ModifyValuesList.RemoveAt(index);
            }
        }

        internal void SaveParams()
        {
            string fileName;
            // The using block disposes the dialog before writing; cancelling returns without
            // touching Project.DriverData.
            using (SaveFileDialog saveDlg = new SaveFileDialog
            {
                Filter = "DPV|*.dpv"
            })
            {
                // "HH" is a 24-hour clock, so a morning and an evening save get different names.
                string timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");

                // The default name is the driver type, the software version and the time stamp,
                // joined by underscores.
                saveDlg.FileName = string.Format("{0}_{1}_{2}", Model.DriverType, Model.SoftVer, timeStamp);

                if (saveDlg.ShowDialog() != DialogResult.OK) return;

                fileName = saveDlg.FileName;
            }

            // DriverVals refers to the same list object as Project.Driver.InterfaceValueList, not
            // a copy.
            Project.DriverData.Parameter = new ParameterSave
            {
                Model = Model,
                DriverVals = Project.Driver.InterfaceValueList
            };
            XmlFile.Write(Project.DriverData.Parameter, fileName);
        }

        /// <summary>
        /// Splits entry names on '/' and considers only those with exactly four parts, and only
        /// when driverVer is four characters long. The second part is compared with driverType
        /// after removing hyphens, so "A-B" matches "AB". Three passes run in order: first an exact
        /// version in the third part, then a version sharing the first three characters (or two for
        /// types containing the DP3L name), then the last entry of that type by sort order. When
        /// nothing matches, or driverVer is not four characters, the result is "".
        /// </summary>
        private string GetFilePath(string driverType, string driverVer)
        {
            for (int i = 0; i < Project.ParaLibZip.EntryFileNames.Count; i++)
            {
                var split = Project.ParaLibZip.EntryFileNames[i].Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                if (split.Length == 4 && driverVer != null && driverVer.Length == 4)
                {
                    if (split[1].Replace("-", "") == driverType.Replace("-", ""))
                    {
                        if (split[2].Equals(driverVer)) return Project.ParaLibZip.EntryFileNames[i];
                    }
                }
            }

            for (int i = 0; i < Project.ParaLibZip.EntryFileNames.Count; i++)
            {
                var split = Project.ParaLibZip.EntryFileNames[i].Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                if (split.Length == 4 && driverVer != null && driverVer.Length == 4)
                {
                    if (split[1].Replace("-", "") == driverType.Replace("-", ""))
                    {
                        // With driverVer "1205", an entry whose version is "1201" is taken here
                        // through the shared prefix "120". The first such entry in zip order wins.
                        if (split[2].Substring(0, 3) == driverVer.Substring(0, 3) || (driverType.Contains(StepSeries.DP3L.ToString()) && split[2].Substring(0, 2) == driverVer.Substring(0, 2)))
                        {
                            return Project.ParaLibZip.EntryFileNames[i];
                        }
                    }
                }
            }

            List<string> paraLibList = new List<string>(Project.ParaLibZip.EntryFileNames);
            paraLibList = paraLibList.FindAll(str =>
            {
                string[] split = str.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                return split.Length == 4 && driverVer != null && driverVer.Length == 4 && split[1].Replace("-", "") == driverType.Replace("-", "");
            });

            if (paraLibList.Count == 0) return "";
            // Sorting with the default string comparer and taking the last entry picks the
            // highest-sorting name, for example version 1300 over 1205 when the paths differ only
            // there.
            paraLibList.Sort();
            return paraLibList[paraLibList.Count - 1];
        }
    }
}
