/*
 * Validates a cost project's data documents against a data standard and builds a tree of
 * uCheckResultData findings. Either CheckFormatData overload loads the settings XML and the
 * check-item list, maps the project's Sjlx to a calc-type name, and fills the lookup dictionaries.
 * It then walks the bill, fee, other-item, material, fee-summary and calculation tables in a fixed
 * order, and finally counts errors from the leaves up. Every check reads shared fields set at the
 * start of the call, so those must be filled first. An item runs only when its result node's
 * Condition is null or names the current calc type, and derived classes hook in through the
 * virtual methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using CostStandardMgr.FormatData;
using CostStandardMgr.CheckData;
using PengeSoft.Data;
using PengeSoft.EntEx;
using System.Xml;

namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// 工程数据检查基类
    /// </summary>
    public class StandardDataCheckBase : StandardDataCheckInf
    {
        /// <summary>
        /// 工程项目数据
        /// </summary>
        protected uSjDataDoc _SjData;
        /// <summary>
        /// 校验项设置数据
        /// </summary>
        protected uCheckSetList _CheckSetList;
        /// <summary>
        /// 校验结果清单
        /// </summary>
        protected uCheckResultList _CheckResultList;
        /// <summary>
        /// 校验相关配置文件
        /// </summary>
        protected XmlDocument _setXml;
        /// <summary>
        /// 校验项配置文件
        /// </summary>
        protected XmlDocument _CheckXml;
        /// <summary>
        /// Calc-type name produced by TransCalcType from the project's Sjlx, such as "投标报价". Each
        /// check compares it with the comma-separated Condition of its result node.
        /// SumResultErrorCount also uses it to pick a severity from a "calc type=severity" list.
        /// </summary>
        protected string _CalcType;
        /// <summary>
        /// 能控制的费用变量清单 (xml权限中获取)
        /// </summary>
        protected uDictionary _FyblDic;
        /// <summary>
        /// 能识别的费用类别清单
        /// </summary>
        protected uDictionary _FylbDic;
        /// <summary>
        /// 能控制的费用变量清单 (xml权限中获取)
        /// </summary>
        protected uDictionary _FyblDic1;
        /// <summary>
        /// 费率含义
        /// </summary>
        protected uDictionary _FlyzDic;
        /// <summary>
        /// Allowed material type codes, loaded from the 类型列表 children of the 材料类型列表 settings node.
        /// The material type check consults this list only when _CheckCllxInList is set.
        /// </summary>
        protected uDictionary _CllxDic;
        /// <summary>
        /// 标段能力在数据文件中（否则在设置路径）
        /// </summary>
        protected bool _BmCfInSjDoc;
        /// <summary>
        /// 标段也可以能力在CSB1章节
        /// </summary>
        protected bool _BmCfInCSB1;
        /// <summary>
        /// When set, a bill code must also consist only of digits, on top of the fixed-length rule.
        /// Both findings go to item 103.
        /// </summary>
        protected bool _CheckQdbmIsnum;
        /// <summary>
        /// 清单内容也可存储在概算书
        /// </summary>
        protected bool _QdnrInCsb1;
        /// <summary>
        /// Enables the formula-variable checks on fee tables, the fee summary and calculation
        /// tables (items 205, 702 and 801). Off by default.
        /// </summary>
        protected bool _CheckFybl;
        /// <summary>
        /// Enables the fee-category recognition checks (items 204, 703 and 802). Off by default.
        /// </summary>
        protected bool _CheckFylb;
        /// <summary>
        /// Gates the amount check on the ZLJE table (item 301).
        /// </summary>
        protected bool _CheckZlje;
        /// <summary>
        /// Gates the amount check on the ZYZG table (item 302).
        /// </summary>
        protected bool _CheckZygczg;
        /// <summary>
        /// Gates the quantity check on the LXXM table (item 303).
        /// </summary>
        protected bool _CheckLxxm;
        /// <summary>
        /// Gates the amount check on the ZCBFWF table (item 304).
        /// </summary>
        protected bool _CheckZcbfw;
        /// <summary>
        /// Gates the bill composition check and every quota-level check. All quota findings are
        /// recorded under item 107, so switching this off removes all of them at once.
        /// </summary>
        protected bool _CheckQdzc;
        /// <summary>
        /// Gates the whole calculation-table pass (check type tag 8), independent of the calc type.
        /// </summary>
        protected bool _CheckDjjs;
        /// <summary>
        /// Gates the missing linked-code check for provisional materials. Even when on, that check
        /// runs only for "投标报价".
        /// </summary>
        protected bool _CheckZgClGlDm;
        /// <summary>
        /// 检查清单合价收税
        /// </summary>
        protected bool _CheckQdHjss;
        /// <summary>
        /// When set, a material's type code must also be found in _CllxDic. A failing code's
        /// message then replaces any message from the unit-based type rules.
        /// </summary>
        protected bool _CheckCllxInList;
        /// <summary>
        /// 定额单位单耗异常
        /// </summary>
        protected bool _CheckDededwyc;
        /// <summary>
        /// When set, the unit-project total category check (item 701) runs even if its Condition
        /// excludes the current calc type. On by default.
        /// </summary>
        protected bool _Checkfyhjlb;
        /// <summary>
        /// 检查暂估材料内容
        /// </summary>
        protected bool _CheckZgclnr;
        protected string _AqsgfJqfs;
        protected string _GfJqfs;
        protected string _Jsfs;
        protected double _Zsjsl;
        protected string _ZzsFylb;
        /// <summary>
        /// Required bill code length. A non-empty code of any other length is reported under item
        /// 103; an empty code is left to item 102.
        /// </summary>
        public const int defaultQdbmLenth = 12;
        /// <summary>
        /// Sets the default switches. The other-item, composition, calculation-table and quota
        /// checks start on. Whole-set duplicate scope, numeric codes, formula variables, fee
        /// categories, bill total, type list and provisional content start off. OnBeforeCheckSet
        /// runs before any check reads these switches, so a derived class can change them there.
        /// </summary>
        public StandardDataCheckBase()
        {
            // Registers the two result classes with ObjManager under fixed ids before any result
            // list is created, so lists built later know these element types.
            ObjManager.RegisteEx(6625, typeof(uCheckResultData));
            ObjManager.RegisteEx(6624, typeof(uCheckResultList));
            // The dictionaries are created once per instance and are only appended to. A second
            // check on the same instance keeps entries from the first; LoadDicFromSetFile only
            // skips codes already present.
            _FyblDic = new uDictionary();
            _FylbDic = new uDictionary();
            _FyblDic1 = new uDictionary();
            _FlyzDic = new uDictionary();
            _CllxDic = new uDictionary();
            _BmCfInSjDoc = false;
            _BmCfInCSB1 = false;
            _CheckQdbmIsnum = false;
            _CheckFybl = false;
            _CheckFylb = false;
            _CheckZlje = true;
            _CheckLxxm = true;
            _CheckZygczg = true;
            _CheckZcbfw = true;
            _CheckQdzc = true;
            _CheckDjjs = true;
            _CheckZgClGlDm = true;
            _CheckQdHjss = false;
            _CheckCllxInList = false;
            _CheckDededwyc = true;
            _Checkfyhjlb = true;
            _CheckZgclnr = false;
        }
        /// <summary>
        /// 获取是人工类型
        /// </summary>
        protected virtual int[] GetRglxs()
        {
            // Default labour type codes. The material type check tests Cllx against this array, so
            // overriding it changes which rows count as labour and which units they may use.
            return new int[] { 1 };
        }
        /// <summary>
        /// 获取是机械类型
        /// </summary>
        protected virtual int[] GetMachineTypes()
        {
            // Default machine type codes, used the same way by the material type check for the
            // "台班" and "工日" unit rules.
            return new int[] { 3 };
        }
        /// <summary>
        /// 检查工程数据（使用系统默认的检查项）
        /// </summary>
        /// <param name="sjdoc">要检查的数据</param>
        /// <param name="setFile">一次性设置或者模块名称</param>
        /// <param name="option">默认为0</param>
        /// <returns>返回要检查项的结果</returns>
        public uCheckResultList CheckFormatData(uSjDataDoc sjdoc, string setFile, int option)
        {
            // Stays null when sjdoc is null, so callers get null rather than an empty list and no
            // shared field is touched.
            uCheckResultList ret = null;
            if (sjdoc != null)
            {
                // Each call starts a fresh result list. Every check method appends into this
                // shared field, and the same object is returned.
                _CheckResultList = new uCheckResultList();
                _SjData = sjdoc;
                _setXml = new XmlDocument();
                // An existing settings file that fails to load becomes an exception naming the
                // file, and checking stops before any rule runs.
                if (File.Exists(setFile))
                {
                    try
                    {
                        _setXml.Load(setFile);
                    }
                    catch
                    {
                        throw new Exception(setFile + "不是有效的Xml文件！");
                    }
                }
                else
                {
                    // A missing settings file is not an error. An empty document with only a
                    // SetProperty root is built, so every later XPath lookup finds nothing. The
                    // dictionaries then hold only the added "费率" entries, and the total-category
                    // check is skipped because its attribute is empty.
                    XmlDeclaration xndec = _setXml.CreateXmlDeclaration("1.0", "UTF-8", null);
                    _setXml.AppendChild(xndec);
                    XmlElement ele = _setXml.CreateElement("", "SetProperty", "");
                    _setXml.AppendChild(ele);
                }
                // 装载数据检查项

                //用当前运行的Dll的Assembly里取一个资源
                Assembly ass = Assembly.GetExecutingAssembly();
                //要访问的资源名包含命名空间
                System.IO.Stream stream = ass.GetManifestResourceStream("CostStandardMgr.CheckData.Service.DefaultCheckSet.xml");
                // In this overload the check-item tree always comes from the embedded
                // DefaultCheckSet.xml resource. Its XML text is handed to uCheckSetList, which
                // exposes check types and items by tag.
                XmlDocument loadFromSetXmlDoc = new XmlDocument();
                loadFromSetXmlDoc.Load(stream);
                _CheckSetList = new uCheckSetList();
                _CheckSetList.XMLText = loadFromSetXmlDoc.OuterXml;
                // Order matters. The hook runs before _CalcType and the dictionaries are set. Then
                // come the common checks and the derived checks, and finally the error count,
                // which needs the finished tree.
                OnBeforeCheckSet();
                _CalcType = TransCalcType(_SjData.Sjlx);
                LoadCheckSetInfo();
                CheckFormatDataCommon();
            CheckFormatDataSpecail();
            SumResultErrorCount();
            ret = _CheckResultList;
        }
        return ret;
    }
    /// <summary>
    /// 检查工程数据（有设置文件和检查文件）
    /// </summary>
    /// <param name="sjdoc">待检查的工程数据</param>
    /// <param name="setFile">指定的设置文件</param>
    /// <param name="CheckFile">指定的配置文件</param>
    /// <param name="option">备用选项</param>
    /// <returns>返回要检查项的结果</returns>
    public uCheckResultList CheckFormatData(uSjDataDoc sjdoc, string setFile, string CheckFile, int option)
    {
        // Unlike the other overload, a missing settings or check file is skipped silently. The
        // matching field then keeps whatever an earlier call on this instance left, and on a first
        // call it is still unset.
        uCheckResultList ret = null;
        if (sjdoc != null)
        {
            _CheckResultList = new uCheckResultList();
            _SjData = sjdoc;
            // Only an existing file replaces _setXml; a file that fails to parse throws with its
            // name.
            if (File.Exists(setFile))
            {
                try
                {
                    _setXml = new XmlDocument();
                    _setXml.Load(setFile);
                }
                catch
                {
                    throw new Exception(setFile + "不是有效的Xml文件！");
                }
            }
            // The check list is rebuilt from CheckFile's XML text, with the same format as the
            // embedded default resource.
            if (File.Exists(CheckFile))
            {
                try
                {
                    _CheckSetList = new uCheckSetList();
                    _CheckXml = new XmlDocument();
                    _CheckXml.Load(CheckFile);
                    _CheckSetList.XMLText = _CheckXml.OuterXml;
                }
                catch
                {
                    throw new Exception(CheckFile + "不是有效的Xml文件！");
                }
            }
            // Same pipeline order as the resource-based overload: hook, calc type, dictionaries,
            // common checks, derived checks, error count.
            OnBeforeCheckSet();
            _CalcType = TransCalcType(_SjData.Sjlx);
            LoadCheckSetInfo();
            CheckFormatDataCommon();
            CheckFormatDataSpecail();
            SumResultErrorCount();
            ret = _CheckResultList;
        }
        return ret;
    }
    /// <summary>
    /// 检查项执行前的处理函数
    /// </summary>
    protected virtual void OnBeforeCheckSet()
    {
    }
    /// <summary>
    /// 载入数据检查项中的配置
    /// </summary>
    protected void LoadDicFromSetFile(uDictionary dic, string xpath, string varPath)
    {
        // Every caller passes an xpath starting with "//", so the first matching element anywhere
        // in the settings document is used. If there is none, the dictionary is left unchanged.
        XmlNode node = _setXml.SelectSingleNode(xpath);
        if (node != null)
        {
            // varPath is relative to that element, so only its direct children with that name are
            // read, in document order.
            XmlNodeList valNodelist = node.SelectNodes(varPath);
            foreach (XmlNode rcNode in valNodelist)
            {
                XmlElement rcEle = (XmlElement)rcNode;
                uDictionaryData newData = new uDictionaryData();
                // The attributes 编码, 名称 and 别名 become Code, Name and AliasName. A missing
                // attribute yields an empty string.
                newData.Code = rcEle.GetAttribute("编码");
                newData.Name = rcEle.GetAttribute("名称");
                newData.AliasName = rcEle.GetAttribute("别名");
                // The first occurrence of a code wins. Later duplicates are dropped, including
                // those from a second list loaded into the same dictionary.
                if (dic.FindKey(newData.Code) == null)
                    dic.Add(newData);
            }
        }
    }
    /// <summary>
    /// 载入数据检查项中的配置
    /// </summary>
    protected virtual void LoadCheckSetInfo()
    {
        //添加能控制的费用变量
        LoadDicFromSetFile(_FyblDic, "//费用变量列表", "费用变量");
        // "费率" is always made a known variable, even with no settings file, so formulas that
        // reference the rate pass the variable checks.
        AddVarToDic(_FyblDic, "费率", "费率", "");
        //添加能控制的费用变量
        LoadDicFromSetFile(_FyblDic1, "//单价计算表费用变量列表", "费用变量");
        // _FyblDic1 is the standard variable list for calculation-table formulas (item 801). It
        // also always contains "费率".
        AddVarToDic(_FyblDic1, "费率", "费率", "");
        //添加能控制的费用类别
        LoadDicFromSetFile(_FylbDic, "//费用类别列表", "费用类别");
        // _FylbDic is the union of both category lists, while _FlyzDic holds only the
        // rate-consistency list. Every category grouped for consistency is therefore also a
        // recognised category.
        LoadDicFromSetFile(_FylbDic, "//规费税金费率一致列表", "费用类别");
        LoadDicFromSetFile(_FlyzDic, "//规费税金费率一致列表", "费用类别");
        //添加能控制的资源类别
        LoadDicFromSetFile(_CllxDic, "//材料类型列表", "类型列表");
    }
    /// <summary>
    /// Maps the Sjlx codes "1" to "7" to calc-type names. Any other value, null included, gives
    /// "其他", so items with a Condition list then run only if that list names "其他". Virtual so a
    /// derived standard can map other codes.
    /// </summary>
    protected virtual string TransCalcType(string sou)
    {
        string ret = null;
        switch (sou)
        {
            case "1":
                ret = "设计概算";
                break;
            case "2":
                ret = "施工图预算";
                break;
            case "3":
                ret = "招标工程量清单";
                break;
            case "4":
                ret = "招标控制价";
                break;
            case "5":
                ret = "招标控制价（不含组价）";
                break;
            case "6":
                ret = "投标报价";
                break;
            case "7":
                ret = "竣工结算";
                break;
            default:
                ret = "其他";
                break;
        }
        return ret;
    }
    /// <summary>
    /// 进行数据检查
    /// </summary>
    private void CheckFormatDataCommon()
    {
        // The check-type node with tag 1 feeds the JJB/CSB bill checks, tag 2 the GFB/SJB fee
        // checks, tag 3 the other-item tables, tag 4 the CLB material table, tag 7 the FYB summary
        // and tag 8 the ZHDJJSB tables. A result root is created for a tag the first time one of
        // its items is used.
        uCheckTypeData checkType = _CheckSetList.GetDataByTag(1);
        CheckFormatData_Fbfxqd(checkType);

        checkType = _CheckSetList.GetDataByTag(2);
        CheckFormatData_Gfsjqd(checkType);

        checkType = _CheckSetList.GetDataByTag(3);
        CheckFormatData_Qtxmqd(checkType);

        // The material-table pass (tag 4) runs only for "投标报价". For every other calc type this
        // pass adds no tag-4 root.
        if (new string[] { "投标报价" }.Contains(_CalcType))
        {
            //主要是采集规范 Cygf
            checkType = _CheckSetList.GetDataByTag(4);
            CheckFormatData_Rcjclb(checkType);
        }

        checkType = _CheckSetList.GetDataByTag(7);
        CheckFormatData_Gcfyhz(checkType);

        // The calculation-table pass depends only on _CheckDjjs, not on the calc type. Its items
        // still test their own Condition.
        if (_CheckDjjs)
        {
            //主要是计算表
            checkType = _CheckSetList.GetDataByTag(8);
            CheckFormatData_Zhdjjs(checkType);
        }
    }
    /// <summary>
    /// 执行派生类中的数据检查
    /// </summary>
    protected virtual void CheckFormatDataSpecail()
    {
    }
    /// <summary>
    /// 结算错误数
    /// </summary>
    private void SumResultErrorCount()
    {
        // Walks the tree built by the checks. Each root is a check type, its children are check
        // items, and anything below an item is a message or a group of messages.
        for (int i = 0; i < _CheckResultList.Count; i++)
        {
            uCheckResultData testResult = _CheckResultList[i] as uCheckResultData;
            int resultCount = 0;
            // Root severity starts at "4" and is overwritten by each item that has errors, so the
            // last erroneous item in list order decides it.
            testResult.Severity = "4";
            for (int j = 0; j < testResult.Childs.Count; j++)
            {
                uCheckResultData dataResult = testResult.Childs[j] as uCheckResultData;
                Action<uCheckResultData> SumSubResultErrorCount = null;
                // Recursive lambda. A child with no children counts as one error, and a child with
                // children contributes the count computed for it. For example, an item holding two
                // plain messages and one group of three messages gets ErrorSl 5, and the group
                // itself gets 3. It is declared as null first so the body can call itself.
                SumSubResultErrorCount = (pResult) =>
                {
                    int subChildErrorCount = 0;
                    for (int subIdx = 0; subIdx < pResult.Childs.Count; subIdx++)
                    {
                        uCheckResultData subResult = pResult.Childs[subIdx] as uCheckResultData;
                        if (subResult.Childs.Count == 0)
                            subChildErrorCount++;
                        else
                        {
                            SumSubResultErrorCount(subResult);
                            subChildErrorCount += subResult.ErrorSl;
                        }
                    }
                    pResult.ErrorSl = subChildErrorCount;
                };
                SumSubResultErrorCount(dataResult);
                if (dataResult.ErrorSl > 0)
                {
                    // A severity without "=" is used as is. Otherwise it is a comma list of
                    // calc-type=severity pairs. With "招标控制价=2,投标报价=1" and _CalcType "投标报价" the
                    // root gets "1". If no pair names the calc type, val stays empty and the root
                    // severity becomes an empty string.
                    int idx = dataResult.Severity.IndexOf("=");
                    if (idx == -1)
                    {
                        testResult.Severity = dataResult.Severity;
                    }
                    else
                    {
                        string[] items = dataResult.Severity.Split(new char[] { ',' });
                        string val = string.Empty;
                        for (int k = 0; k < items.Length; k++)
                        {
                            if (items[k].IndexOf(_CalcType + "=") >= 0)
                            {
                                val = items[k].ToString();
                                break;
                            }
                        }
                        testResult.Severity = val.Substring(val.IndexOf("=")+1);
                    }

                    resultCount += dataResult.ErrorSl;
                    // ErrorSm is a format string whose {0} receives the item's error count, e.g.
                    // "有{0}处" becomes "有3处". Items without errors show RightSm instead.
                    dataResult.Sm = string.Format(dataResult.ErrorSm, dataResult.ErrorSl);
                }
                else
                    dataResult.Sm = dataResult.RightSm;
            }
            // The root count is the sum of its items' counts. A root without errors is reset to
            // severity "4" and shows RightSm, even if an item's severity was set earlier.
            testResult.ErrorSl = resultCount;
            if (testResult.ErrorSl > 0)
                testResult.Sm = string.Format("有 {0} 项内容存在异常", testResult.ErrorSl);
            else
            {
                testResult.Sm = testResult.RightSm;
                testResult.Severity = "4";
            }
        }
    }
    /// <summary>
    /// 确保质检结构中存在数据
    /// </summary>
    protected uCheckResultData CheckDataExists(uCheckResultList list, int Col, uCheckTypeData typeData)
    {
        // Finds or creates the root for typeData.Tag, copying name, severity and messages from the
        // check settings. It then finds or creates the item child with tag Col in the same way.
        // Repeated calls for one Col return the same node, which is why checks call it once per
        // record. If the settings have no item with tag Col, null is returned, but the root has
        // already been added.
        uCheckResultData rootResult = list.GetDataByTag(typeData.Tag);
        if (rootResult == null)
        {
            rootResult = new uCheckResultData();
            rootResult.XmName = typeData.XmName;
            rootResult.Tag = typeData.Tag;
            rootResult.Severity = typeData.Severity;
            rootResult.RightSm = typeData.RightSm;
            rootResult.ErrorSm = typeData.ErrorSm;
            list.Add(rootResult);
        }
        // Item lookup is by tag among the root's children, so the order of items under a root
        // follows the order in which checks first touch them.
        uCheckResultData typeResult = rootResult.Childs.GetDataByTag(Col);
        if (typeResult == null)
        {
            uCheckSetData typeSet = typeData.GetDataByTag(Col);
            if (typeSet != null)
            {
                typeResult = new uCheckResultData();
                typeResult.XmName = typeSet.XmName;
                typeResult.Tag = typeSet.Tag;
                typeResult.Severity = typeSet.Severity;
                typeResult.RightSm = typeSet.RightSm;
                typeResult.ErrorSm = typeSet.ErrorSm;
                rootResult.Childs.Add(typeResult);
            }
        }
        return typeResult;
    }
    /// <summary>
    /// 确保质检结构中存在数据
    /// </summary>
    protected uCheckResultData CheckDataExistsByXmName(uCheckResultList list, string xmName)
    {
        // Linear search by trimmed XmName, returning the first match or null. It lets checks reuse
        // grouping nodes such as a bill's node or a code group instead of creating a second one.
        uCheckResultData typeResult = null;
        for (int i = 0; i < list.Count; i++)
        {
            uCheckResultData dataResult = list[i] as uCheckResultData;
            if (string.Equals(dataResult.XmName.Trim(), xmName.Trim()))
            {
                typeResult = dataResult;
                break;
            }
        }
        return typeResult;
    }
    /// <summary>
    /// Same linear search as CheckDataExistsByXmName but matching DocID exactly. It finds the
    /// per-document group nodes used by the duplicate-code checks.
    /// </summary>
    protected uCheckResultData CheckDataExistsByDocId(uCheckResultList list, string docID)
    {
        uCheckResultData typeResult = null;
        for (int i = 0; i < list.Count; i++)
        {
            uCheckResultData dataResult = list[i] as uCheckResultData;
            if (string.Equals(dataResult.DocID, docID))
            {
                typeResult = dataResult;
                break;
            }
        }
        return typeResult;
    }
    /// <summary>
    /// 检查分部分项清单
    /// </summary>
    private void CheckFormatData_Fbfxqd(uCheckTypeData checkType)
    {
        // Only documents with a JJB table take part. CSB2 and CSB1 are checked only inside such a
        // document.
        for (int i = 0; i < _SjData.Count; i++)
        {
            uDataDoc doc = _SjData[i] as uDataDoc;
            if (doc.TableExists("JJB"))
            {
                uQDDeDataTbl jjb = doc.TableByName("JJB") as uQDDeDataTbl;
                CheckFormatData_Fbfxqd_Tbl(doc, jjb, checkType);
                if (doc.TableExists("CSB2"))
                {
                    uQDDeDataTbl csb2 = doc.TableByName("CSB2") as uQDDeDataTbl;
                    CheckFormatData_Fbfxqd_Tbl(doc, csb2, checkType);
                }
                // CSB1 rows are included when either flag allows codes or content there. Inside
                // the row check they only get the duplicate and name checks.
                if (doc.TableExists("CSB1") && (_BmCfInCSB1 || _QdnrInCsb1))
                {
                    uQDDeDataTbl csb1 = doc.TableByName("CSB1") as uQDDeDataTbl;
                    CheckFormatData_Fbfxqd_Tbl(doc, csb1, checkType);
                }
                // Per-document mode. Duplicates are pruned right after each document, so only
                // codes repeated inside one document remain. Groups from earlier documents are
                // re-examined but do not change.
                if (!_BmCfInSjDoc)
                {
                    DeleteNoDupData(checkType, 101);
                }
            }
        }
        // Whole-set mode. Pruning waits until every document has been added, so a code used once
        // in each of two documents still counts as repeated.
        if (_BmCfInSjDoc)
        {
            DeleteNoDupDataByDoc(checkType, 101);
        }
    }
    private void CheckFormatData_Fbfxqd_Tbl(uDataDoc doc, uQDDeDataTbl jjb, uCheckTypeData checkType)
    {
        for (int i = 0; i < jjb.Count; i++)
        {
            uQdDeData recData = jjb[i] as uQdDeData;
            // Only bill rows (Qdtype_qd) and quota rows (Qdtype_de) are checked. Any other row
            // type matches no case and is skipped.
            switch ((_Qdtype)recData.Qdtype)
            {
                case _Qdtype.Qdtype_qd:
                    uCheckResultData resultData = CheckDataExists(_CheckResultList, 101, checkType);
                    // Each item runs only when its result node has no Condition or the comma-split
                    // Condition contains _CalcType exactly. For example, "招标控制价,投标报价" allows
                    // "投标报价" but not "设计概算".
                    if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                        CheckFormatData_Fbfxqd_Qdbmcf(recData, doc, jjb, checkType, resultData);
                    // Tables other than CSB1 get the full bill checks; CSB1 rows get only the
                    // duplicate check above and the name check below.
                    if (jjb.TableName != "CSB1")
                    {
                        resultData = CheckDataExists(_CheckResultList, 102, checkType);
                        if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Fbfxqd_Qdbmyl(recData, doc, jjb, checkType, resultData);
                        resultData = CheckDataExists(_CheckResultList, 103, checkType);
                        if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Fbfxqd_Qdbmgf(recData, doc, jjb, checkType, resultData);
                        resultData = CheckDataExists(_CheckResultList, 104, checkType);
                        if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Fbfxqd_Qdnryl(recData, doc, jjb, checkType, resultData);
                        // The multiple-unit check reuses item 104, so its findings are listed and
                        // counted together with the missing-content findings.
                        resultData = CheckDataExists(_CheckResultList, 104, checkType);
                        if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Fbfxqd_dwyc(recData, doc, jjb, checkType, resultData);
                        resultData = CheckDataExists(_CheckResultList, 105, checkType);
                        // The unit-price check is enabled differently: a null Condition does not
                        // turn it on. It runs when Condition names the calc type or when the calc
                        // type is one of the listed tender names.
                        if ((resultData.Condition != null && resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType)) || new string[] { "招标控制价", "投标报价","招标控制价", "招标控制价（不含组价）","投标","控制价" }.Contains(_CalcType))
                            CheckFormatData_Fbfxqd_Qddjyl(recData, doc, jjb, checkType, resultData);
                        // The total-versus-quantity-times-price check goes to item 108 and runs
                        // only when _CheckQdHjss is set.
                        if (_CheckQdHjss)
                        {
                            resultData = CheckDataExists(_CheckResultList, 108, checkType);
                            if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                                CheckFormatData_Fbfxqd_Qdhjss(recData, doc, jjb, checkType, resultData);
                        }
                        // The composition check shares item 107 with every quota-level check and
                        // runs only when _CheckQdzc is set.
                        if (_CheckQdzc)
                        {
                            resultData = CheckDataExists(_CheckResultList, 107, checkType);
                            if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                                CheckFormatData_Fbfxqd_zcyl(recData, doc, jjb, checkType, resultData);
                        }
                    }
                    // Runs for CSB1 records only. For tables other than CSB1, the content check
                    // on item 104 has already run above.
                    if (jjb.TableName == "CSB1")
                    {
                        resultData = CheckDataExists(_CheckResultList, 104, checkType);
                        if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Fbfxqd_Qdnryl(recData, doc, jjb, checkType, resultData);
                    }
                    break;

                // Quota rows are checked only when _CheckQdzc is set, and every finding goes to
                // item 107.
                case _Qdtype.Qdtype_de:
                    if (_CheckQdzc)
                    {
                        // GetParentRec with argument 2 supplies the owning bill row. When it
                        // returns null, quota findings attach directly to the item node instead of
                        // under a bill group.
                        uQdDeData pQdData = jjb.GetParentRec(recData, 2);
                        resultData = CheckDataExists(_CheckResultList, 107, checkType);
                        if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Fbfxqd_djjsbyl(pQdData, recData, doc, jjb, checkType, resultData);
                        resultData = CheckDataExists(_CheckResultList, 107, checkType);
                        if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Fbfxqd_djjsbdy(pQdData, recData, doc, jjb, checkType, resultData);
                        resultData = CheckDataExists(_CheckResultList, 107, checkType);
                        if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Fbfxqd_denryl(pQdData, recData, doc, jjb, checkType, resultData);
                        // The quota multiple-unit check additionally needs _CheckDededwyc, which
                        // is on by default.
                        if (_CheckDededwyc)
                        {
                            resultData = CheckDataExists(_CheckResultList, 107, checkType);
                            if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                                CheckFormatData_Fbfxqd_dedwyc(pQdData, recData, doc, jjb, checkType, resultData);
                        }
                        resultData = CheckDataExists(_CheckResultList, 107, checkType);
                        if (resultData.Condition == null || resultData.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Fbfxqd_demx(pQdData, recData, doc, jjb, checkType, resultData);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// 清单合价收取与清单合价计算后计算的不一致 
    /// </summary>
    private void CheckFormatData_Fbfxqd_Qdhjss(uQdDeData qdDeData,
        uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Quantity times unit price is rounded to two decimals, halves away from zero, and
        // compared exactly with the stored total. Gcl 12.5 and Dj 8.2 give 102.50, so a stored Hj
        // of 102.49 is reported while 102.50 is not.
        decimal hjstj = Math.Round((decimal)(qdDeData.Gcl * qdDeData.Dj), 2, MidpointRounding.AwayFromZero);
         if (!decimal.Equals(hjstj, (decimal)qdDeData.Hj))
         {
             uCheckResultData msgResult = new uCheckResultData();
             msgResult.Deep = 1;
             xmResult.Childs.Add(msgResult);
             // The message names the bill by code and name. The detail entry points to column 6 of
             // the grid row.
             msgResult.XmName = string.Format("[\"{0}\"-\"{1}\"清单合价≠清单工程量×清单单价]", qdDeData.Deh,qdDeData.Xmmc);
             msgResult.DocName = doc.DocName;
             msgResult.DocID = doc.DocID;
             msgResult.TblName = tbl.HeadName;
             msgResult.TblID = tbl.TableName;
             msgResult.RecName = qdDeData.Xmmc;
             msgResult.RecID = qdDeData.RecID;
             msgResult.Idx = tbl.IndexOf(qdDeData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, qdDeData.Xh);
             uErrorMxData mxData = new uErrorMxData();
             mxData.Name = "清单合价≠清单工程量×清单单价";
             mxData.Remark = "清单合价≠清单工程量×清单单价";
             mxData.Col = 6;
             msgResult.MxList.Add(mxData);
         }
    }
    /// <summary>
    /// 单位有异常-有多个单位 
    /// </summary>
    private void CheckFormatData_Fbfxqd_dwyc(uQdDeData qdDeData,
        uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // A unit containing '/', '|' or '、', such as "m/t", is treated as several units. An empty
        // unit is left to the content check.
        char[] chrArr = new char[] { '/', '|', '、' };
        if (!string.IsNullOrEmpty(qdDeData.Dw) && qdDeData.Dw.IndexOfAny(chrArr) > -1)
        {

            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xmResult.Childs.Add(msgResult);
            msgResult.XmName = string.Format("[清单\"{0}\"-\"{1}\"存在多个单位\"{2}\"", qdDeData.Deh, qdDeData.Xmmc,qdDeData .Dw );
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = qdDeData.Xmmc;
            msgResult.RecID = qdDeData.RecID;
            msgResult.Idx = tbl.IndexOf(qdDeData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf( qdDeData)+1);
            uErrorMxData qxdwyc = new uErrorMxData();
            qxdwyc.Name = "单位";
            qxdwyc.Remark = "存在多个单位";
            qxdwyc.Col = 4;
            msgResult.MxList.Add(qxdwyc);
        }
    }

    /// <summary>
    /// 定额单位单耗异常-有多个单位 
    /// </summary>
    private void CheckFormatData_Fbfxqd_dedwyc(uQdDeData qdData, uQdDeData deData,
        uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Same separator test as the bill unit check, applied to a quota row's unit.
        char[] chrArr = new char[] { '/', '|', '、' };
        if (!string.IsNullOrEmpty(deData.Dw) && deData.Dw.IndexOfAny(chrArr) > -1)
        {
            // Findings are grouped under one node per owning bill, keyed by code plus name, so
            // several quota findings of one bill share that node. Without a bill they go straight
            // under the item.
            uCheckResultData fqdResult = xmResult;
            if(qdData!=null)
            {
                uCheckResultData qdRec = CheckDataExistsByXmName(xmResult.Childs,qdData.Deh+qdData.Xmmc);
                if(qdRec==null)
                {
                    qdRec = new uCheckResultData();
                    qdRec.Deep = 1;
                    xmResult.Childs.Add(qdRec);
                    qdRec.XmName = qdData.Deh+qdData.Xmmc;
                    qdRec.DocID = doc.DocID;
                    qdRec.DocName = doc.DocName;
                    qdRec.TblID = tbl.TblID;
                    qdRec.TblName = tbl.TableName;
                    qdRec.RecID = qdData.RecID;
                    qdRec.RecName = qdData.Xmmc;
                    qdRec.Idx = tbl.IndexOf(qdData);
                }
                fqdResult = qdRec;
            }

            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            fqdResult.Childs.Add(msgResult);
            msgResult.XmName = string.Format("[定额\"{0}\"-\"{1}\"存在多个单位\"{2}\"", deData.Deh, deData.Xmmc, deData.Dw);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = deData.Xmmc;
            msgResult.RecID = deData.RecID;
            msgResult.Idx = tbl.IndexOf(deData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(deData)+1);
            uErrorMxData dwyc = new uErrorMxData();
            dwyc.Name = "单位";
            dwyc.Remark = "存在多个单位";
            dwyc.Col = 4;
            msgResult.MxList.Add(dwyc);
        }
    }
    /// <summary>
    /// 清单编码重复情况(当数据文件完整时， 报段落，以段楼为主)
    /// </summary>
    private void CheckFormatData_Fbfxqd_Qdbmcf(uQdDeData qdDeData,
        uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        var fqdResult = xmResult;
        // Every coded bill is recorded, not only duplicates. DeleteNoDupData or
        // DeleteNoDupDataByDoc later removes codes that occur only once. Bills with an empty code
        // are left to item 102.
        if (!string.IsNullOrEmpty(qdDeData.Deh))
        {
            // In per-document mode, a group per document sits between the item and the code
            // groups. Its name is prefixed with the parent document's name when there is one.
            if (!_BmCfInSjDoc)
            {
                fqdResult = CheckDataExistsByDocId(xmResult.Childs, doc.DocID);
                if (fqdResult == null)
                {
                    fqdResult = new uCheckResultData();
                    fqdResult.Deep = 1;
                    xmResult.Childs.Add(fqdResult);
                    uDataDoc ownerDoc = _SjData.ParentDoc(doc);
                    if (ownerDoc != null)
                        fqdResult.XmName = ownerDoc.DocName + "-" + doc.DocName;
                    else
                        fqdResult.XmName = doc.DocName;
                    fqdResult.DocID = doc.DocID;
                }
            }
            uCheckResultData msgRecData = null;
            // In whole-set mode fqdResult is the item node itself, so code groups collect rows
            // from all documents.
            if (fqdResult != null)
            {
                // The group name embeds the code, so the same code always lands in the same group
                // within its parent.
                msgRecData = CheckDataExistsByXmName(fqdResult.Childs, "清单编码\"" + qdDeData.Deh + "\"重复");
                if (msgRecData == null)
                {
                    msgRecData = new uCheckResultData();
                    msgRecData.Deep = 1;
                    fqdResult.Childs.Add(msgRecData);
                    msgRecData.XmName = "清单编码\"" + qdDeData.Deh + "\"重复";
                }
                // One row node per bill, carrying location data so the finding can be navigated
                // to. The code group's count is what pruning later inspects.
                uCheckResultData qdbmcfrec = new uCheckResultData();
                qdbmcfrec.Deep = 1;
                msgRecData.Childs.Add(qdbmcfrec);
                qdbmcfrec.XmName = string.Format("清单编码\"{0}\"-清单名称\"{1}\"", qdDeData.Deh, 
                    qdDeData.Xmmc);
                qdbmcfrec.DocName = doc.DocName;
                qdbmcfrec.DocID = doc.DocID;
                qdbmcfrec.TblName = tbl.HeadName;
                qdbmcfrec.TblID = tbl.TableName;
                qdbmcfrec.RecName = qdDeData.Xmmc;
                qdbmcfrec.RecID = qdDeData.RecID;
                qdbmcfrec.Idx = tbl.IndexOf(qdDeData);
                qdbmcfrec.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, qdDeData.Xh);
                uErrorMxData qdbmcf = new uErrorMxData();
                qdbmcf.Name = "清单编码";
                qdbmcf.Remark = "编码重复";
                qdbmcf.Col = 2;
                qdbmcfrec.MxList.Add(qdbmcf);
            }
        }
    }
    /// <summary>
    /// 清单编码重复情况(当数据文件不完整， 清理没有问题的记录，以篇为主)
    /// </summary>
    protected void DeleteNoDupData(uCheckTypeData checkType, int checkCol)
    {
        // Expects item → document group → code group → rows. Walking backwards lets entries be
        // removed while looping. For example, a document with code A twice and B once keeps only
        // the A group with its two rows; a document group left empty is removed too.
        uCheckResultData fqdResult = CheckDataExists(_CheckResultList, checkCol, checkType);
        if (fqdResult != null)
        {
            //行项
            for (int i = fqdResult.Childs.Count - 1; i >= 0; i--)
            {
                uCheckResultData deqdResult = fqdResult.Childs[i] as uCheckResultData;
                //工程文件
                for (int j = deqdResult.Childs.Count - 1; j >= 0; j--)
                {
                    uCheckResultData qd_de_record = deqdResult.Childs[j] as uCheckResultData;
                    // A code group with a single row is not a duplicate, so it is removed from its
                    // document group.
                    if (qd_de_record.Childs.Count <= 1)//只有一个工程文件( 当文件不完整时)
                    {
                        deqdResult.Childs.Remove(qd_de_record);
                    }
                }
                // A document group with no duplicate codes left is dropped, so only documents with
                // real duplicates are reported.
                if (deqdResult.Childs.Count < 1)
                {
                    fqdResult.Childs.Remove(deqdResult);
                }
            }
        }
    }
    /// <summary>
    /// 清单编码重复情况(当数据文件完整， 清理没有问题的记录，以单位工程为主)
    /// </summary>
    protected void DeleteNoDupDataByDoc(uCheckTypeData checkType, int checkCol)
    {
        // Expects item → code group → rows with no document level, so a code group survives only
        // when it has two or more rows from any documents.
        uCheckResultData fqdResult = CheckDataExists(_CheckResultList, checkCol, checkType);
        if (fqdResult != null)
        {
            for (int i = fqdResult.Childs.Count - 1; i >= 0; i--)
            {
                uCheckResultData deqdResult = fqdResult.Childs[i] as uCheckResultData;
                if (deqdResult.Childs.Count <= 1)//只有一个工程文件( 当文件不完整时)
                {
                    fqdResult.Childs.Remove(deqdResult);
                }
            }
        }
    }

    /// <summary>
    /// 编码遗漏
    /// </summary>
    private void CheckFormatData_Fbfxqd_Qdbmyl(uQdDeData qdDeData,
        uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Reports bills with an empty code. The code slot in the message is therefore always
        // empty.
        if (string.IsNullOrEmpty(qdDeData.Deh) )
        {
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xmResult.Childs.Add(msgResult);
            msgResult.XmName = string.Format("\"{0}\"-\"{1}'清单编码缺失", qdDeData.Deh , qdDeData.Xmmc );
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = qdDeData.Xmmc;
            msgResult.RecID = qdDeData.RecID;
            msgResult.Idx = tbl.IndexOf(qdDeData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, qdDeData.Xh);
            uErrorMxData qdbh = new uErrorMxData();
            qdbh.Name = "编码";
            qdbh.Remark = "编码缺失";
            qdbh.Col = 2;
            msgResult.MxList.Add(qdbh);
        }
    }
    /// <summary>
    /// 编码长度不合规范
    /// </summary>
    private void CheckFormatData_Fbfxqd_Qdbmgf(uQdDeData qdDeData,
        uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Length is compared with defaultQdbmLenth, so "0101010010", with ten characters, is
        // reported. An empty code is left to item 102.
        if (!string.IsNullOrEmpty(qdDeData.Deh) && qdDeData.Deh.Length != defaultQdbmLenth)
        {
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xmResult.Childs.Add(msgResult);
            // Line breaks are removed from the name so the message stays on one line.
            msgResult.XmName = string.Format("[\"{0}'-\"{1}\"清单编码不为12位]", qdDeData.Deh, 
                string.IsNullOrEmpty(qdDeData.Xmmc) ? "" : qdDeData.Xmmc.Replace("\n","").Replace("\r","")); 
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = qdDeData.Xmmc;
            msgResult.RecID = qdDeData.RecID;
            msgResult.Idx = tbl.IndexOf(qdDeData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, qdDeData.Xh);
            uErrorMxData qdbh = new uErrorMxData();
            qdbh.Name = "编码";
            qdbh.Remark = "清单编码不为12位";
            qdbh.Col = 2;
            msgResult.MxList.Add(qdbh);
        }
        // The digits-only rule applies only when _CheckQdbmIsnum is set. "01A101001001" fails it
        // even though its length is correct, and one code can produce both findings.
        if (_CheckQdbmIsnum && !string.IsNullOrEmpty(qdDeData.Deh) && !Regex.IsMatch(qdDeData.Deh, "^[0-9]+$"))
        {
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xmResult.Childs.Add(msgResult);
            msgResult.XmName = string.Format("[\"{0}'-\"{1}\"清单编码不为数字]", qdDeData.Deh, string.IsNullOrEmpty(qdDeData.Xmmc) ? "" : qdDeData.Xmmc.Replace("\n", "").Replace("\r", ""));
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = qdDeData.Xmmc;
            msgResult.RecID = qdDeData.RecID;
            msgResult.Idx = tbl.IndexOf(qdDeData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, qdDeData.Xh);
            uErrorMxData qdbh = new uErrorMxData();
            qdbh.Name = "编码";
            qdbh.Remark = "清单编码不为数字";
            qdbh.Col = 2;
            msgResult.MxList.Add(qdbh);
        }
    }
    /// <summary>
    /// 清单内容遗漏
    /// </summary>
    private void CheckFormatData_Fbfxqd_Qdnryl(uQdDeData qdDeData,
        uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Collects each missing field, then writes one message listing them joined by '、' and one
        // detail entry per field. For example, an empty name and zero quantity give "名称、工程量".
        var allyl = false;
        List< string> qdYlArr = new List<string>();
        if (string.IsNullOrEmpty(qdDeData.Xmmc))
        {
            allyl = true;
            qdYlArr.Add("名称");
        }
        // CSB1 rows are checked for name only. Unit, quantity and project feature are not required
        // there.
        if (tbl.TableName != "CSB1")
        {
            if (string.IsNullOrEmpty(qdDeData.Dw))
            {
                allyl = true;
                qdYlArr.Add("单位");
            }
            if (qdDeData.Gcl == 0)
            {
                allyl = true;
                qdYlArr.Add("工程量");
            }
            // A project feature counts as present if either the text Xmtz or the list Xmtzs has
            // content.
            if (string.IsNullOrEmpty(qdDeData.Xmtz) && qdDeData.Xmtzs.Count<=0)
            {
                allyl = true;
                qdYlArr.Add("项目特征");
            }
        }

        // Nothing is written for a complete bill, so only rows with at least one gap add to the
        // item's error count.
        if (allyl)
        {
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xmResult.Childs.Add(msgResult);
            string qdylStr = "";
            foreach (var item in qdYlArr)
            {
                if (string.IsNullOrEmpty(qdylStr))
                {
                    qdylStr += item;
                }
                else
                {
                    qdylStr += "、" + item;
                }
                uErrorMxData qdbh = new uErrorMxData();
                switch (item)
                {
                    case "名称":
                        qdbh.Name = "单位";
                        qdbh.Remark = "名称缺失";
                        qdbh.Col = 2;
                        break;
                    case "单位":
                        qdbh.Name = "单位";
                        qdbh.Remark = "单位缺失";
                        qdbh.Col = 4;
                        break;
                    case "工程量":
                        qdbh.Name = "工程量";
                        qdbh.Remark = "工程量缺失";
                        qdbh.Col = 12;
                        break;
                    case "项目特征":
                        qdbh.Name = "项目特征";
                        qdbh.Remark = "项目特征缺失";
                        qdbh.Col = 9;
                        break;
                }
                msgResult.MxList.Add(qdbh);
            }
            msgResult.XmName = string.Format("[\"{0}\"-\"{1}\"缺少{2}]", qdDeData.Deh, qdDeData.Xmmc,qdylStr);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = qdDeData.Xmmc;
            msgResult.RecID = qdDeData.RecID;
            msgResult.Idx = tbl.IndexOf(qdDeData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, qdDeData.Xh);

        }

    }
    /// <summary>
    /// 清单单价遗漏
    /// </summary>
    private void CheckFormatData_Fbfxqd_Qddjyl(uQdDeData qdDeData,
        uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // A zero unit price is reported. Whether this runs depends on the calc-type test in the
        // caller.
        if (qdDeData.Dj == 0)
        {
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xmResult.Childs.Add(msgResult);
            msgResult.XmName = string.Format("[\"{0}\"-\"{1}\"单价遗漏]", qdDeData.Deh, qdDeData.Xmmc);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = qdDeData.Xmmc;
            msgResult.RecID = qdDeData.RecID;
            msgResult.Idx = tbl.IndexOf(qdDeData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, qdDeData.Xh);
            uErrorMxData dj = new uErrorMxData();
            dj.Name = "单价";
            dj.Remark = "单价遗漏";
            dj.Col = 5;
            msgResult.MxList.Add(dj);
        }
    }
    /// <summary>
    /// 清单组成情况
    /// </summary>
    private void CheckFormatData_Fbfxqd_zcyl(uQdDeData qdData, 
        uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // A bill with a non-zero price but no child rows in the table has no quota composition
        // behind that price. Bills with a zero price are not checked here.
        if (qdData.Dj != 0 && tbl.ChildRecCount (qdData) == 0)
        {
            uCheckResultData gclflResult = xmResult;
            if (qdData != null)
            {
                uCheckResultData qdRec = CheckDataExistsByXmName(xmResult.Childs, qdData.Deh + qdData.Xmmc);
                if (qdRec == null)
                {
                    qdRec = new uCheckResultData();
                    qdRec.Deep = 1;
                    xmResult.Childs.Add(qdRec);
                    qdRec.XmName = qdData.Deh + qdData.Xmmc;
                    qdRec.DocID = doc.DocID;
                    qdRec.DocName = doc.DocName;
                    qdRec.TblID = tbl.TblID;
                    qdRec.TblName = tbl.TableName;
                    qdRec.RecID = qdData.RecID;
                    qdRec.RecName = qdData.Xmmc;
                    qdRec.Idx = tbl.IndexOf(qdData);
                }
                gclflResult = qdRec;
            }

            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            gclflResult.Childs.Add(msgResult);
            msgResult.XmName = string.Format("清单\"{0}\"-\"{1}\"缺少定额组成", qdData.Deh, qdData.Xmmc);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = qdData.Xmmc;
            msgResult.RecID = qdData.RecID;
            msgResult.Idx = tbl.IndexOf(qdData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, qdData.Xh);
        }
    }
    /// <summary>
    /// 定额换算中单价计算表Id丢失 
    /// </summary>
    private void CheckFormatData_Fbfxqd_djjsbyl(uQdDeData qdData,
        uQdDeData deData, uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Quota rows with an empty calculation-table id are reported. Non-empty ids are checked
        // for existence by CheckFormatData_Fbfxqd_djjsbdy.
        if (string.IsNullOrEmpty(deData.Djjsbid))
        {
            uCheckResultData fqdResult = xmResult;
            if (qdData != null)
            {
                uCheckResultData qdRec = CheckDataExistsByXmName(xmResult.Childs, qdData.Deh + qdData.Xmmc);
                if (qdRec == null)
                {
                    qdRec = new uCheckResultData();
                    qdRec.Deep = 1;
                    xmResult.Childs.Add(qdRec);
                    qdRec.XmName = qdData.Deh + qdData.Xmmc;
                    qdRec.DocID = doc.DocID;
                    qdRec.DocName = doc.DocName;
                    qdRec.TblID = tbl.TblID;
                    qdRec.TblName = tbl.TableName;
                    qdRec.RecID = qdData.RecID;
                    qdRec.RecName = qdData.Xmmc;
                    qdRec.Idx = tbl.IndexOf(qdData);
                }
                fqdResult = qdRec;
            }

            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            fqdResult.Childs.Add(msgResult);
            msgResult.XmName = string.Format("定额\"{0}\"-\"{1}\"单价计算表ID缺失", deData.Deh, deData.Xmmc);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = deData.Xmmc;
            msgResult.RecID = deData.RecID;
            msgResult.Idx = tbl.IndexOf(deData);
            // The position text includes the bill's Xh only when an owning bill was found;
            // otherwise it gives the quota's Xh alone.
            if(qdData !=null)
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个定额]", doc.DocName, tbl.HeadName, qdData.Xh, deData.Xh);
            else
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个定额]", doc.DocName, tbl.HeadName, deData.Xh);
            uErrorMxData dj = new uErrorMxData();
            dj.Name = "单价计算表ID";
            dj.Remark = "单价计算表ID缺失";
            dj.Col = 88;
            msgResult.MxList.Add(dj);
        }
    }
    /// <summary>
    /// Walks from the given document up through ParentDoc until a document with a ZHDJJSB table is
    /// found, checking the document itself first. Returns null if none has one, which makes the id
    /// existence check skip.
    /// </summary>
    private uZhdjjsbDataTbl GetZhdjjsb(uDataDoc doc)
    {
        uZhdjjsbDataTbl result = null;
        while (doc != null)
        {
            if (doc.TableExists("ZHDJJSB"))
            {
                result = doc.TableByName("ZHDJJSB") as uZhdjjsbDataTbl;
                break;
            }
            else
                doc = _SjData.ParentDoc(doc);
        }
        return result;
    }
    /// <summary>
    /// 定额换算中单价计算表Id不存在 
    /// </summary>
    private void CheckFormatData_Fbfxqd_djjsbdy(uQdDeData qdData, 
        uQdDeData deData, uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType,uCheckResultData xmResult)
    {
        // Only a non-empty id is looked up, in the nearest ZHDJJSB up the document chain.
        if (!string.IsNullOrEmpty(deData.Djjsbid))
        {
            // With no calculation table anywhere in the chain nothing is reported, so an id cannot
            // be judged without its table.
            uZhdjjsbDataTbl djjsbTbl = GetZhdjjsb(doc);
            if (djjsbTbl != null && djjsbTbl.GetZhdjjsbDataById(deData.Djjsbid) == null)
            {
                uCheckResultData fqdResult = xmResult;
                if (qdData != null)
                {
                    uCheckResultData qdRec = CheckDataExistsByXmName(xmResult.Childs, qdData.Deh + qdData.Xmmc);
                    if (qdRec == null)
                    {
                        qdRec = new uCheckResultData();
                        qdRec.Deep = 1;
                        xmResult.Childs.Add(qdRec);
                        qdRec.XmName = qdData.Deh + qdData.Xmmc;
                        qdRec.DocID = doc.DocID;
                        qdRec.DocName = doc.DocName;
                        qdRec.TblID = tbl.TblID;
                        qdRec.TblName = tbl.TableName;
                        qdRec.RecID = qdData.RecID;
                        qdRec.RecName = qdData.Xmmc;
                        qdRec.Idx = tbl.IndexOf(qdData);
                    }
                    fqdResult = qdRec;
                }
                uCheckResultData msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                fqdResult.Childs.Add(msgResult);
                msgResult.XmName = string.Format("定额\"{0}\"-\"{1}\"未找到指定的单价计算表{2}", deData.Deh, deData.Xmmc, deData.Djjsbid);
                msgResult.DocName = doc.DocName;
                msgResult.DocID = doc.DocID;
                msgResult.TblName = tbl.HeadName;
                msgResult.TblID = tbl.TableName;
                msgResult.RecName = deData.Xmmc;
                msgResult.RecID = deData.RecID;
                msgResult.Idx = tbl.IndexOf(deData);
                if (qdData != null)
                    msgResult.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个定额]", doc.DocName, tbl.HeadName, qdData.Xh, deData.Xh);
                else
                    msgResult.Sm = string.Format("[{0}-{1}-第{2}个定额]", doc.DocName, tbl.HeadName,  deData.Xh);
                uErrorMxData dwyl = new uErrorMxData();
                dwyl.Name = "单价计算表ID";
                dwyl.Remark = "未找到指定的单价计算表";
                dwyl.Col = 88;
                msgResult.MxList.Add(dwyl);
            }
        }

    }
    /// <summary>
    /// 定额项目信息明细遗漏 
    /// </summary>
    private void CheckFormatData_Fbfxqd_denryl(uQdDeData qdData,
        uQdDeData deData, uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType,uCheckResultData xmResult)
    {
        // Code, name, unit and zero quantity are checked together and reported as one message with
        // one detail entry per missing field.
        var allyl = false;
        List<string> qdYlArr = new List<string>();
        if (string.IsNullOrEmpty(deData.Deh))
        {
            allyl = true;
            qdYlArr.Add("编码");
        }
        if (string.IsNullOrEmpty(deData.Xmmc))
        {
            allyl = true;
            qdYlArr.Add("名称");
        }
        if (string.IsNullOrEmpty(deData.Dw))
        {
            allyl = true;
            qdYlArr.Add("单位");
        }
        if (deData.Gcl == 0)
        {
            allyl = true;
            qdYlArr.Add("数量");
        }
        // For example, a quota with an empty unit and zero quantity gets one message ending in
        // "缺少单位、数量".
        if (allyl)
        {
            uCheckResultData fqdResult = xmResult;
            if (qdData != null)
            {
                uCheckResultData qdRec = CheckDataExistsByXmName(xmResult.Childs, qdData.Deh + qdData.Xmmc);
                if (qdRec == null)
                {
                    qdRec = new uCheckResultData();
                    qdRec.Deep = 1;
                    xmResult.Childs.Add(qdRec);
                    qdRec.XmName = qdData.Deh + qdData.Xmmc;
                    qdRec.DocID = doc.DocID;
                    qdRec.DocName = doc.DocName;
                    qdRec.TblID = tbl.TblID;
                    qdRec.TblName = tbl.TableName;
                    qdRec.RecID = qdData.RecID;
                    qdRec.RecName = qdData.Xmmc;
                    qdRec.Idx = tbl.IndexOf(qdData);
                }
                fqdResult = qdRec;
            }

            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            fqdResult.Childs.Add(msgResult);
            string qdylStr = "";
            foreach (var item in qdYlArr)
            {
                if (string.IsNullOrEmpty(qdylStr))
                {
                    qdylStr += item;
                }
                else
                {
                    qdylStr += "、" + item;
                }
                uErrorMxData dwyl = new uErrorMxData();
                switch (item)
                {
                    case "编码":
                        dwyl.Name = "编码";
                        dwyl.Remark = "编码缺失";
                        dwyl.Col = 2;
                        break;
                    case "名称":
                        dwyl.Name = "名称";
                        dwyl.Remark = "名称缺失";
                        dwyl.Col = 3;
                        break;
                    case "单位":
                        dwyl.Name = "单位";
                        dwyl.Remark = "单位缺失";
                        dwyl.Col = 4;
                        break;
                    case "数量":
                        dwyl.Name = "数量";
                        dwyl.Remark = "数量缺失";
                        dwyl.Col = 12;
                        break;
                }
                msgResult.MxList.Add(dwyl);
            }
            msgResult.XmName = string.Format("定额\"{0}\"-\"{1}\"缺少{2}", deData.Deh, deData.Xmmc, qdylStr);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = deData.Xmmc;
            msgResult.RecID = deData.RecID;
            msgResult.Idx = tbl.IndexOf(deData);
            if (qdData != null)
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个定额]", doc.DocName, tbl.HeadName, qdData.Xh, deData.Xh);
            else
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个定额]", doc.DocName, tbl.HeadName, deData.Xh);

        }
    }
    /// <summary>
    /// 定额材料明细检查 
    /// </summary>
    private void CheckFormatData_Fbfxqd_demx(uQdDeData qdData,
        uQdDeData deData, uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType,uCheckResultData xmResult)
    {
        // Each material line of the quota runs three checks: empty code, link to the document's
        // material table, and zero quantity or consumption.
        for (int i = 0; i < deData.Clmx.Count; i++)
        {
            uDeClData mxData = deData.Clmx[i] as uDeClData;
            CheckFormatData_Fbfxqd_mxclbmyl(qdData, deData, mxData, doc, tbl, checkType,xmResult);
            CheckFormatData_Fbfxqd_mxclbmdy(qdData, deData, mxData, doc, tbl, checkType,xmResult);
            CheckFormatData_Fbfxqd_mxclnryl(qdData, deData, mxData, doc, tbl, checkType, xmResult);

        }
    }
    /// <summary>
    /// 明细材料编码遗漏
    /// </summary>
    private void CheckFormatData_Fbfxqd_mxclbmyl(uQdDeData qdData,
        uQdDeData deData,uDeClData declData,uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType,uCheckResultData xmResult)
    {
        // A material line with no code. Unlike the quota-level checks, a quota without an owning
        // bill gets its own group keyed by quota code plus name.
        if (string.IsNullOrEmpty(declData.Dm))
        {
             uCheckResultData fqdResult = xmResult;
            if (qdData != null)
            {
                uCheckResultData qdRec = CheckDataExistsByXmName(xmResult.Childs, qdData.Deh + qdData.Xmmc);
                if (qdRec == null)
                {
                    qdRec = new uCheckResultData();
                    qdRec.Deep = 1;
                    xmResult.Childs.Add(qdRec);
                    qdRec.XmName = qdData.Deh + qdData.Xmmc;
                    qdRec.DocID = doc.DocID;
                    qdRec.DocName = doc.DocName;
                    qdRec.TblID = tbl.TblID;
                    qdRec.TblName = tbl.TableName;
                    qdRec.RecID = qdData.RecID;
                    qdRec.RecName = qdData.Xmmc;
                    qdRec.Idx = tbl.IndexOf(qdData);
                }
                fqdResult = qdRec;
            }else
            {
                uCheckResultData deRec = CheckDataExistsByXmName(xmResult.Childs, deData.Deh + deData.Xmmc);
                if (deRec == null)
                {
                    deRec = new uCheckResultData();
                    deRec.Deep = 1;
                    xmResult.Childs.Add(deRec);
                    deRec.XmName = deData.Deh + deData.Xmmc;
                    deRec.DocID = doc.DocID;
                    deRec.DocName = doc.DocName;
                    deRec.TblID = tbl.TblID;
                    deRec.TblName = tbl.TableName;
                    deRec.RecID = deData.RecID;
                    deRec.RecName = deData.Xmmc;
                    deRec.Idx = tbl.IndexOf(deData);
                }
                fqdResult = deRec;
            }
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            fqdResult.Childs.Add(msgResult);
            // The material number shown is the 1-based position in Clmx, while Idx stores the
            // 0-based one.
            msgResult.XmName = string.Format("定额\"{0}\"-\"{1}\"第{2}个材料缺失材料编码", deData.Deh, deData.Xmmc,deData.Clmx.IndexOf(declData)+1);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = deData.Xmmc;
            msgResult.PRecID = deData.RecID;
            msgResult.RecID = declData.RecID;
            msgResult.Idx = deData.Clmx.IndexOf(declData);
            // PRecID and PIdx locate the owning quota, so a viewer can open the quota first and
            // then the material line.
            msgResult.PIdx = tbl.IndexOf(deData) + 1;
            if (qdData != null)
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个定额-第{4}个材料]", doc.DocName, tbl.HeadName, qdData.Xh, deData.Xh, deData.Clmx.IndexOf(declData) + 1);
            else
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个定额-第{3}个材料]", doc.DocName, tbl.HeadName, deData.Xh, deData.Clmx.IndexOf(declData) + 1);
            
            uErrorMxData dwyl = new uErrorMxData();
            dwyl.Name = "材料编码";
            dwyl.Remark = "材料编码缺失";
            dwyl.Col = 2;
            msgResult.MxList.Add(dwyl);

        }
    }
    /// <summary>
    /// 明细材料内容遗漏
    /// </summary>
    private void CheckFormatData_Fbfxqd_mxclnryl(uQdDeData qdData,
        uQdDeData deData, uDeClData declData, uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        var allyl = false;
        List<string> qdYlArr = new List<string>();
        // Zero Sl and zero Xhl are tested separately and combined into one message. If both are
        // zero the message lists "数量、消耗量".
        if (declData.Sl == 0)
        {
            allyl = true;
            qdYlArr.Add("数量");
        }
        if (declData.Xhl== 0)
        {
            allyl = true;
            qdYlArr.Add("消耗量");
        }
        if (allyl)
        {
            uCheckResultData fqdResult = xmResult;
            if (qdData != null)
            {
                uCheckResultData qdRec = CheckDataExistsByXmName(xmResult.Childs, qdData.Deh + qdData.Xmmc);
                if (qdRec == null)
                {
                    qdRec = new uCheckResultData();
                    qdRec.Deep = 1;
                    xmResult.Childs.Add(qdRec);
                    qdRec.XmName = qdData.Deh + qdData.Xmmc;
                    qdRec.DocID = doc.DocID;
                    qdRec.DocName = doc.DocName;
                    qdRec.TblID = tbl.TblID;
                    qdRec.TblName = tbl.TableName;
                    qdRec.RecID = qdData.RecID;
                    qdRec.RecName = qdData.Xmmc;
                    qdRec.Idx = tbl.IndexOf(qdData);
                }
                fqdResult = qdRec;
            }else
            {
                uCheckResultData deRec = CheckDataExistsByXmName(xmResult.Childs, deData.Deh + deData.Xmmc);
                if (deRec == null)
                {
                    deRec = new uCheckResultData();
                    deRec.Deep = 1;
                    xmResult.Childs.Add(deRec);
                    deRec.XmName = deData.Deh + deData.Xmmc;
                    deRec.DocID = doc.DocID;
                    deRec.DocName = doc.DocName;
                    deRec.TblID = tbl.TblID;
                    deRec.TblName = tbl.TableName;
                    deRec.RecID = deData.RecID;
                    deRec.RecName = deData.Xmmc;
                    deRec.Idx = tbl.IndexOf(deData);
                }
                fqdResult = deRec;
            }
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            fqdResult.Childs.Add(msgResult);
            string qdylStr = "";
            foreach (var item in qdYlArr)
            {
                if (string.IsNullOrEmpty(qdylStr))
                {
                    qdylStr += item;
                }
                else
                {
                    qdylStr += "、" + item;
                }
                // Detail entries here carry only Remark and Col; Name is not set.
                uErrorMxData qdbh = new uErrorMxData();
                switch (item)
                {
                    case "数量":
                        qdbh.Remark = "数量缺失";
                        qdbh.Col = 12;
                        break;
                    case "消耗量":
                        qdbh.Remark = "消耗量缺失";
                        qdbh.Col = 14;
                        break;
                }
                msgResult.MxList.Add(qdbh);
            }
            msgResult.XmName = string.Format("定额\"{0}\"-\"{1}\"第{2}个材料缺失{3}", deData.Deh, deData.Xmmc, deData.Clmx.IndexOf(declData) + 1, qdylStr);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = deData.Xmmc;
            msgResult.PRecID = deData.RecID;
            msgResult.RecID = declData.RecID;
            msgResult.Idx = deData.Clmx.IndexOf(declData);
            if (qdData != null)
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个定额-第{4}个材料]", doc.DocName, tbl.HeadName, qdData.Xh, deData.Xh, deData.Clmx.IndexOf(declData) + 1);
            else
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个定额-第{3}个材料]", doc.DocName, tbl.HeadName, deData.Xh, deData.Clmx.IndexOf(declData) + 1);

        }
    }
    /// <summary>
    /// 明细材料编码对应情况
    /// </summary>
    private void CheckFormatData_Fbfxqd_mxclbmdy(uQdDeData qdData,
        uQdDeData deData, uDeClData declData, uDataDoc doc, uQDDeDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Only a line with a code is looked up. An empty code is reported by the missing-code
        // check instead.
        if (!string.IsNullOrEmpty(declData.Dm))
        {
            // Lookup is in the CLB table of the same document only. If that document has no CLB,
            // the link cannot be checked and nothing is reported.
            uClDataTbl clTbl = doc.TableByName("CLB") as uClDataTbl;
            if (clTbl != null && clTbl.FindCl(declData.Dm) == null)
            {
                uCheckResultData fqdResult = xmResult;
                if (qdData != null)
                {
                    uCheckResultData qdRec = CheckDataExistsByXmName(xmResult.Childs, qdData.Deh + qdData.Xmmc);
                    if (qdRec == null)
                    {
                        qdRec = new uCheckResultData();
                        qdRec.Deep = 1;
                        xmResult.Childs.Add(qdRec);
                        qdRec.XmName = qdData.Deh + qdData.Xmmc;
                        qdRec.DocID = doc.DocID;
                        qdRec.DocName = doc.DocName;
                        qdRec.TblID = tbl.TblID;
                        qdRec.TblName = tbl.TableName;
                        qdRec.RecID = qdData.RecID;
                        qdRec.RecName = qdData.Xmmc;
                        qdRec.Idx = tbl.IndexOf(qdData);
                    }
                    fqdResult = qdRec;
                }else
                {
                    uCheckResultData deRec = CheckDataExistsByXmName(xmResult.Childs, deData.Deh + deData.Xmmc);
                    if (deRec == null)
                    {
                        deRec = new uCheckResultData();
                        deRec.Deep = 1;
                        xmResult.Childs.Add(deRec);
                        deRec.XmName = deData.Deh + deData.Xmmc;
                        deRec.DocID = doc.DocID;
                        deRec.DocName = doc.DocName;
                        deRec.TblID = tbl.TblID;
                        deRec.TblName = tbl.TableName;
                        deRec.RecID = deData.RecID;
                        deRec.RecName = deData.Xmmc;
                        deRec.Idx = tbl.IndexOf(deData);
                    }
                    fqdResult = deRec;
                }
                uCheckResultData msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                fqdResult.Childs.Add(msgResult);
                msgResult.XmName = string.Format("定额\"{0}\"-\"{1}\"第{2}个材料未在{3}中找到对应材料{4}", deData.Deh, deData.Xmmc, deData.Clmx.IndexOf(declData) + 1,clTbl.HeadName,declData.Dm);
                msgResult.DocName = doc.DocName;
                msgResult.DocID = doc.DocID;
                msgResult.TblName = tbl.HeadName;
                msgResult.TblID = tbl.TableName;
                msgResult.RecName = deData.Xmmc;
                msgResult.PRecID = deData.RecID;
                msgResult.RecID = declData.RecID;
                msgResult.Idx = deData.Clmx.IndexOf(declData);
                if (qdData != null)
                    msgResult.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个定额-第{4}个材料]", doc.DocName, tbl.HeadName, qdData.Xh, deData.Xh, deData.Clmx.IndexOf(declData) + 1);
                else
                    msgResult.Sm = string.Format("[{0}-{1}-第{2}个定额-第{3}个材料]", doc.DocName, tbl.HeadName, deData.Xh, deData.Clmx.IndexOf(declData) + 1);

                uErrorMxData dwyl = new uErrorMxData();
                dwyl.Name = "材料对应";
                dwyl.Remark = "找不到对应材料";
                dwyl.Col = 2;
                msgResult.MxList.Add(dwyl);
            }

        }
    }
    /// <summary>
    /// 检查规费，措施，其它，钢筋等费用项目
    /// </summary>
    private void CheckFormatData_Gfsjqd(uCheckTypeData checkType)
    {

        // Documents are processed only when they contain GFB, and SJB is checked only alongside
        // GFB.
        uDictionary ownerDic = null;
        for (int i = 0; i < _SjData.Count; i++)
        {
            uDataDoc doc = _SjData[i] as uDataDoc;
            if (doc.TableExists("GFB"))
            {
                // ownerDic holds the variables defined by this document's own FYB, GFB and SJB
                // rows, so formulas may use them in addition to the standard list.
                ownerDic = GetOwnerTblDic(doc);
                uFyDataTbl gfb = doc.TableByName("GFB") as uFyDataTbl;
                CheckFormatData_Gfsjqd_Table(doc, gfb, checkType, ownerDic);
                if (doc.TableExists("SJB"))
                {
                    uFyDataTbl sjb = doc.TableByName("SJB") as uFyDataTbl;
                    CheckFormatData_Gfsjqd_Table(doc, sjb, checkType, ownerDic);
                }
            }
        }
        // Rate consistency is decided once, after every document has added its rates to the shared
        // category groups.
        DeleteConsistentData(checkType, 201);
    }
    /// <summary>
    /// 删除掉数据完全一致的记录
    /// </summary>
    private void DeleteConsistentData(uCheckTypeData checkType, int checkCol)
    {
        // Each child of the item is a category group built by CheckFormatData_Gfsjqd_flyz, whose
        // rows hold the rate text in Sm. Every row is compared with the first row's parsed rate
        // and removed. A group whose rates all match is removed as well. For rates 3.5, 3.5 and
        // 3.2 the group stays, now without rows, and SumResultErrorCount counts it as one error.
        uCheckResultData fqdResult = CheckDataExists(_CheckResultList, checkCol, checkType);
        if (fqdResult != null)
        {
            //取费标准错误数
            for (int i = fqdResult.Childs.Count - 1; i >= 0; i--)
            {
                uCheckResultData schResult = fqdResult.Childs[i] as uCheckResultData;
                bool deleteCheck = true;
                // Rates are parsed from the text written by string.Format, so both use the current
                // culture's number format.
                double val = double.Parse((schResult.Childs[0] as uCheckResultData).Sm);
                for (int j = schResult.Childs.Count - 1; j >= 0; j--)
                {
                    uCheckResultData childResult = schResult.Childs[j] as uCheckResultData;
                    if (deleteCheck)
                    {

                        double childVal = double.Parse(childResult.Sm);
                        // Once one rate differs, deleteCheck stays false and further rows are only
                        // removed without being compared. object.Equals on boxed doubles compares
                        // exact values.
                        deleteCheck = object.Equals(val, childVal);
                    }
                    // Rows are removed whether or not the group stays, so a kept group reports
                    // only the category name and the hint text.
                    schResult.Childs.Remove(childResult);
                }
                // A group with identical rates in every document is not a finding and disappears
                // from the item.
                if (deleteCheck)
                {
                    fqdResult.Childs.Remove(schResult);
                }
            }
        }
    }
    /// <summary>
    /// 检查规费，措施，其它，钢筋等费用项目的表格
    /// </summary>
    private void CheckFormatData_Gfsjqd_Table(uDataDoc doc,uFyDataTbl tbl, uCheckTypeData checkType, uDictionary ownerDic)
    {
        uCheckResultData schResult = null;
        for (int i = 0; i < tbl.Count; i++)
        {
            uFyData recData = tbl[i] as uFyData;
            // Both rate items record under item 201. The category and variable checks use 204 and
            // 205 and run only when their switches are on.
            schResult = CheckDataExists(_CheckResultList, 201, checkType);
            if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                CheckFormatData_Gfsjqd_flyz(recData, doc, tbl, checkType, schResult, _FlyzDic);

            schResult = CheckDataExists(_CheckResultList, 201, checkType);
            if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                CheckFormatData_Gfsjqd_flyl(recData, doc, tbl, checkType, schResult);

            // The category list tested here is _FylbDic, the union of the category list and the
            // rate-consistency list.
            if (_CheckFylb)
            {
                schResult = CheckDataExists(_CheckResultList, 204, checkType);
                if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                    CheckFormatData_Gfsjqd_fylbjc(recData, doc, tbl, checkType, schResult, _FylbDic);

            }
            if (_CheckFybl)
            {
                schResult = CheckDataExists(_CheckResultList, 205, checkType);
                if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                    CheckFormatData_Gfsjqd_fybljc(recData, doc, tbl, checkType, schResult, _FyblDic, ownerDic);
            }

        }
    }
    /// <summary>
    /// 费用类别识别
    /// </summary>
    protected virtual void CheckFormatData_Gfsjqd_flyz(uFyData recData,
        uDataDoc doc, uFyDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult, uDictionary flyzDic)
    {
        // Only rows whose category appears in the consistency list are collected. Rows of one
        // category from every document share one group named after that category, and each row
        // stores its rate in Sm for DeleteConsistentData. Virtual so a standard can group
        // differently.
        if (!string.IsNullOrEmpty(recData.Fylb))
        {
            if (flyzDic.FindKey(recData.Fylb) != null)
            {
                uDictionaryData flyz = flyzDic.FindKey(recData.Fylb);
                // The group is looked up by its full message text, which embeds the category name
                // and code, so each configured category gets at most one group.
                uCheckResultData msgRecData = CheckDataExistsByXmName(xmResult.Childs, string.Format("{0}[{1}]费率有不一致的情况", flyz.Name, flyz.Code));
                if (msgRecData == null)
                {
                    msgRecData = new uCheckResultData();
                    msgRecData.Deep = 1;
                    xmResult.Childs.Add(msgRecData);
                    msgRecData.XmName = string.Format("{0}[{1}]费率有不一致的情况", flyz.Name, flyz.Code);
                    msgRecData.Sm = "请检查每个单位工程中取费费率";
                }
                uCheckResultData cgfecrec = new uCheckResultData();
                cgfecrec.Deep = 1;
                msgRecData.Childs.Add(cgfecrec);
                cgfecrec.DocName = doc.DocName;
                cgfecrec.DocID = doc.DocID;
                cgfecrec.TblName = tbl.HeadName;
                cgfecrec.TblID = tbl.TableName;
                cgfecrec.RecName = recData.Name;
                cgfecrec.RecID = recData.RecID;
                cgfecrec.XmName = string.Format("{0}[{1}]", recData.Name,recData.Fylb );
                // Sm holds the rate as text because DeleteConsistentData parses it back. The row
                // gets no detail entries.
                cgfecrec.Sm = string.Format("{0}",recData.Fl );


            }
        }
    }
    /// <summary>
    /// 费用类别含义有现在的实体对象无法检测 
    /// </summary>
    private void CheckFormatData_Gfsjqd_flyl(uFyData recData,
        uDataDoc doc, uFyDataTbl tbl, uCheckTypeData checkType ,uCheckResultData xmResult)
    {

    }


    /// <summary>
    /// 费用类别有误（空值）
    /// </summary>
    private void CheckFormatData_Gfsjqd_fylbyl(uFyData recData,
        uDataDoc doc, uFyDataTbl tbl, uCheckTypeData checkType,uCheckResultData xmResult)
    {
        // Reports a fee row with an empty category, pointing at column 13.
        if (string.IsNullOrEmpty(recData.Fylb))
        {
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xmResult.Childs.Add(msgResult);
            msgResult.XmName = string.Format("费用类别缺失", recData.Zbbm, recData.Name, recData.Je);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = recData.Name;
            msgResult.RecID = recData.RecID;
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            uErrorMxData fylb = new uErrorMxData();
            fylb.Name = "费用类别";
            fylb.Remark = "费用类别缺失";
            fylb.Col = 13;
            msgResult.MxList.Add(fylb);
        }

    }
    /// <summary>
    /// 费用类别检查
    /// </summary>
    private void CheckFormatData_Gfsjqd_fylbjc(uFyData recData,
        uDataDoc doc, uFyDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult,uDictionary fylbDic)
    {
        // An empty category is not judged here. A non-empty one must be a code in fylbDic.
        if (!string.IsNullOrEmpty(recData.Fylb))
        {
            if (fylbDic.FindKey(recData.Fylb) == null)
            {
                uCheckResultData msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                xmResult.Childs.Add(msgResult);
                msgResult.XmName = string.Format("[第{0}个项目-费用类别可能有误,数据标准中不存在类别\"{1}\"]", tbl.IndexOf(recData) + 1, recData.Fylb);
                msgResult.DocName = doc.DocName;
                msgResult.DocID = doc.DocID;
                msgResult.TblName = tbl.HeadName;
                msgResult.TblID = tbl.TableName;
                msgResult.RecName = recData.Name;
                msgResult.RecID = recData.RecID;
                msgResult.Idx = tbl.IndexOf(recData);
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
                uErrorMxData fylb = new uErrorMxData();
                fylb.Name = "费用类别";
                fylb.Remark = "费用类别不能识别";
                fylb.Col = 13;
                msgResult.MxList.Add(fylb);
            }
        }
    }
    /// <summary>
    /// 费用变量检查
    /// </summary>
    private void CheckFormatData_Gfsjqd_fybljc(uFyData recData,
        uDataDoc doc, uFyDataTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult, uDictionary fyblDic, uDictionary ownerDic)
    {
        // Tokenises the formula with Parser and collects offending tokens: every numeric literal,
        // and every identifier found neither in the standard variable list nor among the
        // document's own variables. Operators and other token types are ignored, and reading stops
        // at end of text or a semicolon. With only RGF known, "RGF+JXF*0.5" collects "JXF" and
        // "0.5".
        if (!string.IsNullOrEmpty(recData.Jss))
        {
            Parser parser = new Parser();
            List<string> errorList = new List<string>();
            // A parser exception ends tokenising without escaping. Tokens collected before it are
            // still reported.
            try
            {
                parser.Buf = recData.Jss;
                bool eoc = false;
                while (!eoc)
                {
                    WordType wType = parser.GetWord();
                    string curTxt = parser.AsString;
                    switch (wType)
                    {
                        // Literal numbers are always reported, so formulas are expected to
                        // reference rates through variables.
                        case WordType.Number:
                            errorList.Add(curTxt);
                            break;
                        // The token counts as known if either dictionary has it as a code; FindKey
                        // looks up by code.
                        case WordType.Ident:
                            if (fyblDic.FindKey(curTxt) == null && ownerDic.FindKey(curTxt) == null)
                            {
                                errorList.Add(curTxt);
                            }
                            break;
                        case WordType.Nul:
                        case WordType.Semicolon:
                            eoc = true;
                            break;
                    }
                }
            }
            catch
            {
            }
            // One message per fee row lists every offending token, each quoted and joined with
            // '、'.
            if (errorList.Count > 0)
            {
                uCheckResultData msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                xmResult.Childs.Add(msgResult);
                string varStr = "";
                foreach (string var in errorList)
                {
                    if (string.IsNullOrEmpty(varStr))
                    {
                        varStr += "\"" + var + "\"";
                    }
                    else
                    {
                        varStr += "、\"" + var + "\"";
                    }
                }
                // The item number in the message is the row's 1-based position in the table.
                msgResult.XmName = string.Format("[第{0}个项目-计算公式可能有误,数据标准中不存在变量\"{1}\"]", tbl.IndexOf(recData) + 1, varStr);
                msgResult.DocName = doc.DocName;
                msgResult.DocID = doc.DocID;
                msgResult.TblName = tbl.HeadName;
                msgResult.TblID = tbl.TableName;
                msgResult.RecName = recData.Name;
                msgResult.RecID = recData.RecID;
                msgResult.Idx = tbl.IndexOf(recData);
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
                uErrorMxData fyjss = new uErrorMxData();
                fyjss.Name = "费用变量";
                fyjss.Remark = "公式不能识别";
                fyjss.Col = 5;
                msgResult.MxList.Add(fyjss);
            }
        }
    }
    /// <summary>
    /// 检查其它清单
    /// </summary>
    private void CheckFormatData_Qtxmqd(uCheckTypeData checkType)
    {
        uCheckResultData schResult = null;
        for (int i = 0; i < _SjData.Count; i++)
        {
            uDataDoc doc = _SjData[i] as uDataDoc;

            // Other-item checks run only for documents that also have a JJB table. Each target
            // table is looked up inside the called method, so a missing table yields no finding.
            if (doc.TableExists("JJB"))
            {
                if (_CheckZlje)
                {
                    schResult = CheckDataExists(_CheckResultList, 301, checkType);
                    if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                        CheckFormatData_Qtxmqd_zlje(doc, checkType, schResult);
                }

                if (_CheckZygczg)
                {
                    schResult = CheckDataExists(_CheckResultList, 302, checkType);
                    if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                        CheckFormatData_Qtxmqd_zyzg(doc, checkType, schResult);
                }

                if (_CheckLxxm)
                {
                    schResult = CheckDataExists(_CheckResultList, 303, checkType);
                    if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                        CheckFormatData_Qtxmqd_lxxm(doc, checkType, schResult);
                }

                if (_CheckZcbfw)
                {
                    schResult = CheckDataExists(_CheckResultList, 304, checkType);
                    if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                        CheckFormatData_Qtxmqd_zcbfw(doc, checkType, schResult);
                }

                // The provisional material pass (305) has no switch of its own. Its content and
                // linkage checks carry their own conditions.
                schResult = CheckDataExists(_CheckResultList, 305, checkType);
                if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                    CheckFormatData_Qtxmqd_zgcl(doc, checkType, schResult);
                
            }


        }
    }
    /// <summary>
    /// 检查总包管理差异
    /// </summary>
    private void CheckFormatData_Qtxmqd_zlje(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        if (doc.TableExists("ZLJE"))
        {
            uFyDataTbl zlje = doc.TableByName("ZLJE") as uFyDataTbl;
            for (int i = 0; i < zlje.Count; i++)
            {
                uFyData recData = zlje[i] as uFyData;
                // A row with any text in code, name, formula, note or unit, and an amount of zero
                // or less, is reported. Completely blank rows are skipped: a named row with Je 0
                // is reported, an empty row with Je 0 is not.
                if (!string.IsNullOrEmpty(recData.Bh + recData.Name + recData.Jss + recData .Gssm + recData .Dw)&& recData.Je <= 0)
                {
                    uCheckResultData msgResult = new uCheckResultData();
                    msgResult.Deep = 1;
                    xmResult.Childs.Add(msgResult);
                    msgResult.XmName = string.Format("项目\"{0}\"可能存在异常，金额为{1}", recData.Name, recData.Je);
                    msgResult.DocName = doc.DocName;
                    msgResult.DocID = doc.DocID;
                    msgResult.TblName = zlje.HeadName;
                    msgResult.TblID = zlje.TableName;
                    msgResult.RecName = recData.Name;
                    msgResult.RecID = recData.RecID;
                    msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, zlje.HeadName, zlje.IndexOf(recData) + 1);
                    uErrorMxData je = new uErrorMxData();
                    je.Name = "金额";
                    je.Remark = "金额可能存在异常";
                    je.Col = 10;
                    msgResult.MxList.Add(je);
                }
            }
        }

    }
    /// <summary>
    /// 检查专业暂估差异
    /// </summary>
    private void CheckFormatData_Qtxmqd_zyzg(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        if (doc.TableExists("ZYZG"))
        {
            uFyDataTbl zlje = doc.TableByName("ZYZG") as uFyDataTbl;
            for (int i = 0; i < zlje.Count; i++)
            {
                uFyData recData = zlje[i] as uFyData;
                // Every row, blank ones included, is reported when its amount is zero or negative.
                if (recData.Je <= 0)
                {
                    uCheckResultData msgResult = new uCheckResultData();
                    msgResult.Deep = 1;
                    xmResult.Childs.Add(msgResult);
                    msgResult.XmName = string.Format("项目\"{0}\"-\"{1}\"可能存在异常，金额为{2}", recData.Zbbm,recData.Name, recData.Je);
                    msgResult.DocName = doc.DocName;
                    msgResult.DocID = doc.DocID;
                    msgResult.TblName = zlje.HeadName;
                    msgResult.TblID = zlje.TableName;
                    msgResult.RecName = recData.Name;
                    msgResult.RecID = recData.RecID;
                    msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, zlje.HeadName, zlje.IndexOf(recData) + 1);
                    uErrorMxData je = new uErrorMxData();
                    je.Name = "金额";
                    je.Remark = "金额可能存在异常";
                    je.Col = 10;
                    msgResult.MxList.Add(je);
                }
            }
        }
    }
    /// <summary>
    /// 甲方咨询费用检查
    /// </summary>
    private void CheckFormatData_Qtxmqd_lxxm(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        if (doc.TableExists("LXXM"))
        {
            uFyDataTbl zlje = doc.TableByName("LXXM") as uFyDataTbl;
            for (int i = 0; i < zlje.Count; i++)
            {
                uFyData recData = zlje[i] as uFyData;
                // Only rows at Deep 2 are checked, and a quantity of zero or less is reported.
                // Rows at other depths are not judged.
                if (recData.Deep == 2 && recData.Gcl <= 0)
                {
                    uCheckResultData msgResult = new uCheckResultData();
                    msgResult.Deep = 1;
                    xmResult.Childs.Add(msgResult);
                    msgResult.XmName = string.Format("项目\"{0}\"-\"{1}\"可能存在异常，数量为{2}", recData.Zbbm,recData.Name, recData.Gcl);
                    msgResult.DocName = doc.DocName;
                    msgResult.DocID = doc.DocID;
                    msgResult.TblName = zlje.HeadName;
                    msgResult.TblID = zlje.TableName;
                    msgResult.RecName = recData.Name;
                    msgResult.RecID = recData.RecID;
                    msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, zlje.HeadName, zlje.IndexOf(recData) + 1);
                    uErrorMxData gcl = new uErrorMxData();
                    gcl.Name = "数量";
                    gcl.Remark = "数量可能存在异常";
                    gcl.Col = 6;
                    msgResult.MxList.Add(gcl);
                }
            }
        }
    }
    /// <summary>
    /// 检查总包服务费及安全文明施工费
    /// </summary>
    protected virtual void CheckFormatData_Qtxmqd_zcbfw(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        if (doc.TableExists("ZCBFWF"))
        {
            uFyDataTbl zlje = doc.TableByName("ZCBFWF") as uFyDataTbl;
            for (int i = 0; i < zlje.Count; i++)
            {
                uFyData recData = zlje[i] as uFyData;
                // Any row with an amount of zero or less is reported. Virtual so a standard can
                // apply its own rule.
                if (recData.Je <= 0)
                {
                    uCheckResultData msgResult = new uCheckResultData();
                    msgResult.Deep = 1;
                    xmResult.Childs.Add(msgResult);
                    msgResult.XmName = string.Format("项目\"{0}\"-\"{1}\"可能存在异常，金额为{2}", recData.Zbbm,recData.Name, recData.Je);
                    msgResult.DocName = doc.DocName;
                    msgResult.DocID = doc.DocID;
                    msgResult.TblName = zlje.HeadName;
                    msgResult.TblID = zlje.TableName;
                    msgResult.RecName = recData.Name;
                    msgResult.RecID = recData.RecID;
                    msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, zlje.HeadName, zlje.IndexOf(recData) + 1);
                    uErrorMxData je = new uErrorMxData();
                    je.Name = "金额";
                    je.Remark = "金额可能存在异常";
                    je.Col = 10;
                    msgResult.MxList.Add(je);
                }
            }
        }
    }
    /// <summary>
    /// 材料暂估表检查
    /// </summary>
    private void CheckFormatData_Qtxmqd_zgcl(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        if (doc.TableExists("CLZGB"))
        {
            uClDataTbl zlje = doc.TableByName("CLZGB") as uClDataTbl;
            for (int i = 0; i < zlje.Count; i++)
            {
                uClData recData = zlje[i] as uClData;
                // The content check depends on _CheckZgclnr, and all findings from this table go
                // to item 305.
                if(_CheckZgclnr)
                    CheckFormatData_Qtxmqd_Zgcl_nr(recData, zlje, doc, checkType, xmResult);
                // Checks against the material table run only for "投标报价". The missing-code check is
                // also gated by _CheckZgClGlDm.
                if (new string[] { "投标报价" }.Contains(_CalcType))
                {
                    if (_CheckZgClGlDm)
                    {
                        CheckFormatData_Qtxmqd_zgcl_glcldmyl(recData, zlje, doc, checkType, xmResult);
                    }
                    CheckFormatData_Qtxmqd_zgcl_glcldy(recData, zlje, doc, checkType, xmResult);
                    CheckFormatData_Qtxmqd_zgcl_glclyz(recData, zlje, doc, checkType, xmResult);
                    
                }
 
            }
        }
    }
    /// <summary>
    /// 暂估材料表内容
    /// </summary>
    private void CheckFormatData_Qtxmqd_Zgcl_nr(uClData recData,
        uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        var allyl = false;
        List<string> qdYlArr = new List<string>();
        if (string.IsNullOrEmpty(recData.Mc))
        {
            allyl = true;
            qdYlArr.Add("名称");
        }
        if (string.IsNullOrEmpty(recData.Dw))
        {
            allyl = true;
            qdYlArr.Add("单位");
        }
        // Equals(0d) is an exact test, so only an exact zero price, quantity or total is reported,
        // not a small value.
        if (recData.Ysj.Equals(0d))
        {
            allyl = true;
            qdYlArr.Add("单价");
        }
        if (recData.Sl.Equals(0d))
        {
            allyl = true;
            qdYlArr.Add("数量");
        }
        if (recData.Hj.Equals(0d))
        {
            allyl = true;
            qdYlArr.Add("合价");
        }
        if (allyl)
        {
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xmResult.Childs.Add(msgResult);
            string qdylStr = "";
            foreach (var item in qdYlArr)
            {
                if (string.IsNullOrEmpty(qdylStr))
                {
                    qdylStr += item;
                }
                else
                {
                    qdylStr += "、" + item;
                }
                uErrorMxData qdbh = new uErrorMxData();
                switch (item)
                {
                    case "名称":
                        qdbh.Name = "名称";
                        qdbh.Remark = "名称缺漏";
                        qdbh.Col = 5;
                        break;
                    case "单位":
                        qdbh.Name = "单位";
                        qdbh.Remark = "单位缺漏";
                        qdbh.Col = 7;
                        break;
                    case "单价":
                        qdbh.Name = "单价";
                        qdbh.Remark = "单价缺漏";
                        qdbh.Col = 12;
                        break;
                    case "数量":
                        qdbh.Name = "数量";
                        qdbh.Remark = "数量缺漏";
                        qdbh.Col = 20;
                        break;
                    case "合价":
                        qdbh.Name = "合价";
                        qdbh.Remark = "合价缺漏";
                        // Quantity and total both point at column 20 of the provisional material
                        // grid.
                        qdbh.Col = 20;
                        break;
                    
                }
                msgResult.MxList.Add(qdbh);
            }
            msgResult.XmName = string.Format("材料\"{0}\"-\"{1}\"{2}缺漏", recData.Dm, recData.Mc, qdylStr);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = recData.Mc;
            msgResult.RecID = recData.RecID;
            msgResult.Idx = tbl.IndexOf(recData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);

        }
    }

    /// <summary>
    /// 暂估材料表材料代码遗漏
    /// </summary>
    protected virtual void CheckFormatData_Qtxmqd_zgcl_glcldmyl(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // An empty Dm in a provisional material row is reported. Virtual for standards with their
        // own linkage rule.
        if (string.IsNullOrEmpty(recData.Dm))
        {
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xmResult.Childs.Add(msgResult);
            msgResult.XmName = string.Format("材料\"{0}\"-\"{1}\"缺少关联材料代码", recData.Dm, recData.Mc);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = recData.Mc;
            msgResult.RecID = recData.RecID;
            msgResult.Idx = tbl.IndexOf(recData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            uErrorMxData jqbm = new uErrorMxData();
            jqbm.Name = "材料代码";
            jqbm.Remark = "关联材料代码缺失";
            jqbm.Col = 4;
            msgResult.MxList.Add(jqbm);
        }
    }
    /// <summary>
    /// 暂估材料表关联材料对应情况
    /// </summary>
    protected virtual void CheckFormatData_Qtxmqd_zgcl_glcldy(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // A row is checked when it has either a code or an id. It is reported only if the document
        // has a CLB table and neither Dm nor ClId is found there by FindCl, so a match on either
        // one is enough.
        if (!string.IsNullOrEmpty(recData.Dm) || !string.IsNullOrEmpty(recData.ClId))
        {
            uClDataTbl clTbl = doc.TableByName("CLB") as uClDataTbl;
            if (clTbl != null && clTbl.FindCl(recData.Dm) == null)
            {
                // The id lookup runs only after the code lookup has failed; a row with neither
                // code nor id never gets here.
                if (clTbl !=null && clTbl .FindCl (recData .ClId)==null )
                {
                uCheckResultData msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                xmResult.Childs.Add(msgResult);
                msgResult.XmName = string.Format("材料\"{0}\"-\"{1}\"未在材料表找到关联材料]", recData.Dm, recData.Mc);
                msgResult.DocName = doc.DocName;
                msgResult.DocID = doc.DocID;
                msgResult.TblName = tbl.HeadName;
                msgResult.TblID = tbl.TableName;
                msgResult.RecName = recData.Mc;
                msgResult.RecID = recData.RecID;
                msgResult.Idx = tbl.IndexOf(recData);
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
                uErrorMxData jqbm = new uErrorMxData();
                jqbm.Name = "材料对应";
                jqbm.Remark = "找不到对应材料";
                jqbm.Col = 4;
                msgResult.MxList.Add(jqbm);
            }
            }
        }
    }
    /// <summary>
    /// 暂估材料表与关联材料一致性
    /// </summary>
    private void CheckFormatData_Qtxmqd_zgcl_glclyz(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Compares a provisional row with the CLB row found by its Dm. Rows without a match are
        // handled by the linkage check instead.
        uClDataTbl clTbl = doc.TableByName("CLB") as uClDataTbl;
        if (clTbl != null)
        {
            uClData clData = clTbl.FindCl(recData.Dm);
            if (clData != null)
            {
                bool allyl = false;
                List<string> qdYlArr = new List<string>();
                // Texts are compared after trimming, with null treated as empty, so " 钢筋" and "钢筋"
                // match.
                if (!string.Equals(string.IsNullOrEmpty(clData.Mc) ? "" : clData.Mc.Trim(), string.IsNullOrEmpty(recData.Mc) ? "" : recData.Mc.Trim()))
                {
                    allyl = true;
                    qdYlArr.Add("名称");
                }
                if (!string.Equals(string.IsNullOrEmpty(clData.Gg) ? "" : clData.Gg.Trim(), string.IsNullOrEmpty(recData.Gg) ? "" : recData.Gg.Trim()))
                {
                    allyl = true;
                    qdYlArr.Add("规格");
                }
                if (!string.Equals(string.IsNullOrEmpty(clData.Dw) ? "" : clData.Dw.Trim(), string.IsNullOrEmpty(recData.Dw) ? "" : recData.Dw.Trim()))
                {
                    allyl = true;
                    qdYlArr.Add("单位");
                }
                // Quantity and price are compared exactly, so 10 and 10.0001 differ.
                if (clData.Sl != recData.Sl)
                {
                    allyl = true;
                    qdYlArr.Add("数量");
                }
                if (clData.Ysj != recData.Ysj)
                {
                    allyl = true;
                    qdYlArr.Add("暂估单价");
                }
                if (allyl)
                {
                    uCheckResultData msgResult = new uCheckResultData();
                    msgResult.Deep = 1;
                    xmResult.Childs.Add(msgResult);
                    string qdylStr = "";
                    foreach (var item in qdYlArr)
                    {
                        if (string.IsNullOrEmpty(qdylStr))
                        {
                            qdylStr += item;
                        }
                        else
                        {
                            qdylStr += "、" + item;
                        }
                        uErrorMxData qdbh = new uErrorMxData();
                        switch (item)
                        {
                            case "名称":
                                qdbh.Name = "名称";
                                qdbh.Remark = "名称与材料表不一致";
                                qdbh.Col = 5;
                                break;
                            case "单位":
                                qdbh.Name = "单位";
                                qdbh.Remark = "单位与材料表不一致";
                                qdbh.Col = 7;
                                break;
                            case "规格":
                                qdbh.Name = "规格";
                                qdbh.Remark = "规格与材料表不一致";
                                qdbh.Col = 6;
                                break;
                            case "单价":
                                qdbh.Name = "单价";
                                qdbh.Remark = "单价与材料表不一致";
                                qdbh.Col = 12;
                                break;
                            case "数量":
                                qdbh.Name = "数量";
                                qdbh.Remark = "数量与材料表不一致";
                                qdbh.Col = 20;
                                break;
                        }
                        msgResult.MxList.Add(qdbh);
                    }
                    msgResult.XmName = string.Format("材料\"{0}\"-\"{1}\"与材料表的{2}不一致", recData.Dm, recData.Mc, qdylStr);
                    msgResult.DocName = doc.DocName;
                    msgResult.DocID = doc.DocID;
                    msgResult.TblName = tbl.HeadName;
                    msgResult.TblID = tbl.TableName;
                    msgResult.RecName = recData.Mc;
                    msgResult.RecID = recData.RecID;
                    msgResult.Idx = tbl.IndexOf(recData);
                    msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);

                }
            }
        }
    }
    /// <summary>
    /// 采集规范表
    /// </summary>
    private void CheckFormatData_Rcjclb(uCheckTypeData checkType)
    {
        uCheckResultData schResult = null;
        for (int i = 0; i < _SjData.Count; i++)
        {
            uDataDoc doc = _SjData[i] as uDataDoc;
            // Each document's CLB runs four items per row. Duplicates are pruned right after that
            // document, so only codes repeated inside one material table remain.
            if (doc.TableExists("CLB"))
            {
                uClDataTbl clb = doc.TableByName("CLB") as uClDataTbl;
                for (int j = 0; j < clb.Count; j++)
                {
                    uClData clData = clb[j] as uClData;
                    schResult = CheckDataExists(_CheckResultList, 401, checkType);
                    if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                        CheckFormatData_Rcjclb_cldmcf(clData, clb, doc, checkType, schResult);

                    schResult = CheckDataExists(_CheckResultList, 402, checkType);
                    if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                        CheckFormatData_Rcjclb_cldmyl(clData, clb, doc, checkType, schResult);

                    schResult = CheckDataExists(_CheckResultList, 403, checkType);
                    if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                        CheckFormatData_Rcjclb_clnr(clData, clb, doc, checkType, schResult);

                    schResult = CheckDataExists(_CheckResultList, 404, checkType);
                    if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                        CheckFormatData_Rcjclb_phcl(clData, clb, doc, checkType,schResult);
                }
                // Material codes use the same document group → code group → row shape as bill
                // codes, so the same pruning routine applies.
                DeleteNoDupData(checkType, 401);
            }
        }
    }
    /// <summary>
    /// 材料编码重复情况
    /// </summary>
    private void CheckFormatData_Rcjclb_cldmcf(uClData recData,
        uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Every coded row is recorded. CheckFormatData_Rcjclb later removes code groups with a
        // single row.
        if (!string.IsNullOrEmpty(recData.Dm))
        {
            uCheckResultData dmcfUnit = CheckDataExistsByDocId(xmResult.Childs, doc.DocID);
            if (dmcfUnit == null)
            {
                dmcfUnit = new uCheckResultData();
                dmcfUnit.Deep = 1;
                xmResult.Childs.Add(dmcfUnit);
                uDataDoc ownerDoc = _SjData.ParentDoc(doc);
                if (ownerDoc != null)
                    dmcfUnit.XmName = ownerDoc.DocName + "-" + doc.DocName;
                else
                    dmcfUnit.XmName = doc.DocName;
                dmcfUnit.DocID = doc.DocID;
            }
            // The code group is named by the bare code, so two rows with the same code in one
            // document share it whatever their names.
            uCheckResultData msgRecData = CheckDataExistsByXmName(dmcfUnit.Childs, recData.Dm);

            if (msgRecData == null)
            {
                msgRecData = new uCheckResultData();
                msgRecData.Deep = 1;
                dmcfUnit.Childs.Add(msgRecData);
                msgRecData.XmName = recData.Dm;
            }

            uCheckResultData cldmcfrec = new uCheckResultData();
            cldmcfrec.Deep = 1;
            msgRecData.Childs.Add(cldmcfrec);
            cldmcfrec.XmName = string.Format("材料编码\"{0}\"-名称\"{1}\"-单位\"{2}\"", recData.Dm,  recData.Mc, recData.Dw);
            cldmcfrec.DocName = doc.DocName;
            cldmcfrec.DocID = doc.DocID;
            cldmcfrec.TblName = tbl.HeadName;
            cldmcfrec.TblID = tbl.TableName;
            cldmcfrec.RecName = recData.Mc;
            cldmcfrec.RecID = recData.RecID;
            cldmcfrec.Idx = tbl.IndexOf(recData);
            cldmcfrec.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            uErrorMxData cldmcf = new uErrorMxData();
            cldmcf.Name = "材料代码";
            cldmcf.Remark = "代码重复";
            cldmcf.Col = 4;
            cldmcfrec.MxList.Add(cldmcf);
        }

    }
    /// <summary>
    /// 材料代码有误（空值）
    /// </summary>
    private void CheckFormatData_Rcjclb_cldmyl(uClData recData,
        uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType,uCheckResultData xmResult)
    {
        // The message names the material by name and specification, unit and price, since it has
        // no code.
        if (string.IsNullOrEmpty(recData.Dm))
        {
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xmResult.Childs.Add(msgResult);
            msgResult.XmName = string.Format("\"{0}\"-\"{1}\"-\"{2}\"代码遗漏", recData.Mc +" "+ recData .Gg, recData.Dw, recData.Ysj);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = recData.Mc + " " + recData.Gg;
            msgResult.RecID = recData.RecID;
            msgResult.Idx = tbl.IndexOf(recData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            uErrorMxData clbm = new uErrorMxData();
            clbm.Name = "材料代码";
            clbm.Remark = "代码遗漏";
            clbm.Col = 4;
            msgResult.MxList.Add(clbm);
        }
    }
    /// <summary>
    /// 材料内容有误（见每行）
    /// </summary>
    private void CheckFormatData_Rcjclb_clnr(uClData recData,
        uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Runs the missing-content check and then the type check. Both group findings by code plus
        // name under item 403.
        CheckFormatData_Rcjclb_clnr_nryl(recData, tbl, doc, checkType, xmResult);
        CheckFormatData_Rcjclb_clnr_cllx(recData, tbl, doc, checkType, xmResult);
    }
    /// <summary>
    /// 材料内容遗漏
    /// </summary>
    private void CheckFormatData_Rcjclb_clnr_nryl(uClData recData,
        uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        var allyl = false;
        List<string> qdYlArr = new List<string>();
        if (string.IsNullOrEmpty(recData.Mc))
        {
            allyl = true;
            qdYlArr.Add("名称");
        }
        if (string.IsNullOrEmpty(recData.Dw))
        {
            allyl = true;
            qdYlArr.Add("单位");
        }
        // Rows with the unit "%" are exempt from the zero price and zero quantity rules. An empty
        // unit is not "%", so such a row is reported as missing a unit and is also checked for
        // price and quantity.
        if (recData.Dw != "%")
        {
            if (recData.Ysj == 0)
            {
                allyl = true;
                qdYlArr.Add("单价");
            }
            if (recData.Sl == 0)
            {
                allyl = true;
                qdYlArr.Add("数量");
            }
        }
        if (allyl)
        {
            // Findings for the same code plus name share one group node, so two rows with
            // identical code and name are listed together.
            uCheckResultData msgResult = CheckDataExistsByXmName(xmResult.Childs ,recData.Dm+recData.Mc);
            if (msgResult == null)
            {
                msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                xmResult.Childs.Add(msgResult);
                msgResult.XmName = recData.Dm + recData.Mc;
            }
            uCheckResultData xm = new uCheckResultData();
            xm.Deep = 1;
            msgResult.Childs.Add(xm);
            string qdylStr = "";
            foreach (var item in qdYlArr)
            {
                if (string.IsNullOrEmpty(qdylStr))
                {
                    qdylStr += item;
                }
                else
                {
                    qdylStr += "、" + item;
                }
                uErrorMxData qdbh = new uErrorMxData();
                switch (item)
                {
                    case "名称":
                        qdbh.Name = "名称";
                        qdbh.Remark = "名称遗漏";
                        qdbh.Col = 5;
                        break;
                    case "单位":
                        qdbh.Name = "单位";
                        qdbh.Remark = "单位遗漏";
                        qdbh.Col = 7;
                        break;
                    case "单价":
                        qdbh.Name = "单价";
                        qdbh.Remark = "单价为0";
                        qdbh.Col = 12;
                        break;
                    case "数量":
                        qdbh.Name = "数量";
                        qdbh.Remark = "数量为0";
                        qdbh.Col = 20;
                        break;
                }
                xm.MxList.Add(qdbh);
            }
            xm.XmName = string.Format("材料\"{0}\"-\"{1}\"缺少{2}", recData.Dm, recData.Mc + " " + recData.Gg, qdylStr);
            xm.DocName = doc.DocName;
            xm.DocID = doc.DocID;
            xm.TblName = tbl.HeadName;
            xm.TblID = tbl.TableName;
            xm.RecName = recData.Mc;
            xm.RecID = recData.RecID;
            xm.Idx = tbl.IndexOf(recData);
            xm.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);

        }
    }
    /// <summary>
    /// 材料类型不正确
    /// </summary>
    private void CheckFormatData_Rcjclb_clnr_cllx(uClData recData,
        uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        var lxyc = false;
        string lxycMessage = "";
        string[] fengeArr = { "工日", "元", "%", "％" };
        string[] jxfengeArr = { "汽油", "柴油" };
        // The rules are tried in order and the first match wins. A row with unit "工日" whose type
        // is neither labour nor machine is flagged. So is a labour row whose non-empty unit is not
        // 工日, 元, % or ％, and a non-machine row with unit "台班". With the default codes, type 1 with
        // unit "kg" gives "类型不应为人工".
        if (!GetRglxs().Contains(recData.Cllx) && !GetMachineTypes().Contains(recData.Cllx) && recData.Dw == "工日")
        {
            lxyc = true;
            lxycMessage = "类型应为人工或机械人工";
        }
        else if (GetRglxs().Contains(recData.Cllx) &&
            !string.IsNullOrEmpty(recData.Dw) && !fengeArr.Contains(recData.Dw))
        {
            lxyc = true;
            lxycMessage = "类型不应为人工";
        }
        else if (!GetMachineTypes().Contains(recData.Cllx) && recData.Dw == "台班")
        {
            lxyc = true;
            lxycMessage = "类型应为机械";
        }
        // The list test runs after the unit rules, and its message replaces theirs. A type code of
        // 0 is reported as undefined, and any other code not found by _CllxDic.Contains as not
        // allowed.
        if(_CheckCllxInList)
        {
             if (!_CllxDic.Contains (recData .Cllx .ToString() ))
            {
                lxyc = true;
                if(recData.Cllx == 0)
                {
                     lxyc = true;
                  lxycMessage = "类型未定义";
                }
                else
                  lxycMessage = "不是规定的类型";
            }
        }
        if (lxyc)
        {
            uCheckResultData xm = CheckDataExistsByXmName(xmResult.Childs ,recData .Dm +recData .Mc );
            if (xm == null)
            {
                xm = new uCheckResultData();
                xm.Deep = 1;
                xmResult.Childs.Add(xm);
                xm.XmName = recData.Dm + recData.Mc;
            }
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            xm.Childs.Add(msgResult);
            msgResult.XmName = string.Format("材料\"{0}\"-\"{1}\"{2}", recData.Dm, recData.Mc + " " + recData.Gg, lxycMessage);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = recData.Mc;
            msgResult.RecID = recData.RecID;
            msgResult.Idx = tbl.IndexOf(recData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            uErrorMxData qdnr = new uErrorMxData();
            qdnr.Name = "材料类型";
            qdnr.Remark = "类型有误";
            qdnr.Col = 8;
            msgResult.MxList.Add(qdnr);

        }
    }
    /// <summary>
    /// 配合比材料明细表中的材料编码遗漏，材料代码', '消耗量', '对应材料名称, 材料编码, 消耗量, 对应材料名称,在材料表是否存在
    /// </summary>
    private void CheckFormatData_Rcjclb_phcl(uClData recData,
        uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType , uCheckResultData xmResult)
    {
        // Only materials with mix-ratio detail lines are checked. Each line runs the missing-code,
        // zero-consumption and not-found checks.
        if (recData.Clmx.Count > 0)
        {
            for (int j = 0; j < recData.Clmx.Count; j++)
            {
                uDeClData mxData = recData.Clmx[j] as uDeClData;
                CheckFormatData_Rcjclb_phcl_mxdmyl(mxData, recData, tbl, doc, checkType, xmResult);
                CheckFormatData_Rcjclb_phcl_mxnryl(mxData, recData, tbl, doc, checkType, xmResult);
                CheckFormatData_Rcjclb_phcl_mxdy(mxData, recData, tbl, doc, checkType, xmResult);

            }
        }
    }
    /// <summary>
    /// 配合比材料明细表中的材料编码遗漏
    /// </summary>
    private void CheckFormatData_Rcjclb_phcl_mxdmyl(uDeClData mxData, uClData recData,
        uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Detail findings are grouped under the parent material, keyed by its code plus name, and
        // point to the line through Idx and PIdx.
        if (string.IsNullOrEmpty(mxData.Dm))
        {
            uCheckResultData msgRecData = CheckDataExistsByXmName(xmResult.Childs, recData.Dm + recData.Mc);
            if (msgRecData == null)
            {
                msgRecData = new uCheckResultData();
                msgRecData.Deep = 1;
                xmResult.Childs.Add(msgRecData);
                msgRecData.XmName = recData.Dm + recData.Mc;
            }
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            msgRecData.Childs.Add(msgResult);
            msgResult.XmName = string.Format("配合比材料明细代码遗漏-第{0}个材料", recData.Clmx.IndexOf(mxData) + 1);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = mxData.Dm;
            msgResult.RecID = mxData.RecID;
            msgResult.PRecID = recData.RecID;
            msgResult.Idx = recData.Clmx.IndexOf(mxData);
            msgResult.PIdx = tbl.IndexOf(recData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个材料-第{3}个明细]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Clmx.IndexOf(mxData) + 1);
            uErrorMxData qdnr = new uErrorMxData();
            qdnr.Name = "材料代码";
            qdnr.Remark = "代码遗漏";
            qdnr.Col = 2;
            msgResult.MxList.Add(qdnr);
        }
    }
    /// <summary>
    /// 配合比材料明细表中的消耗量遗漏
    /// </summary>
    private void CheckFormatData_Rcjclb_phcl_mxnryl(uDeClData mxData, uClData recData,
        uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // A detail line with zero consumption is reported. Its quantity is not checked here.
        if (mxData.Xhl == 0)
        {
            uCheckResultData msgRecData = CheckDataExistsByXmName(xmResult.Childs, recData.Dm + recData.Mc);
            if (msgRecData == null)
            {
                msgRecData = new uCheckResultData();
                msgRecData.Deep = 1;
                xmResult.Childs.Add(msgRecData);
                msgRecData.XmName = recData.Dm + recData.Mc;
            }
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            msgRecData.Childs.Add(msgResult);
            msgResult.XmName = string.Format("配合比材料明细消耗量遗漏-第{0}个材料", recData.Clmx.IndexOf(mxData) + 1);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = mxData.Dm;
            msgResult.RecID = mxData.RecID;
            msgResult.PRecID = recData.RecID;
            msgResult.Idx = recData.Clmx.IndexOf(mxData);
            msgResult.PIdx = tbl.IndexOf(recData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个材料-第{3}个明细]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Clmx.IndexOf(mxData) + 1);
            uErrorMxData qdnr = new uErrorMxData();
            qdnr.Name = "消耗量";
            qdnr.Remark = "消耗量为0";
            qdnr.Col = 6;
            msgResult.MxList.Add(qdnr);
        }
    }
    /// <summary>
    /// 配合比材料明细表中的材料编码对应情况
    /// </summary>
    private void CheckFormatData_Rcjclb_phcl_mxdy(uDeClData mxData, uClData recData,
        uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // The detail code is looked up in the same CLB table as its parent material, so a mix may
        // only reference materials listed in that document.
        if (tbl.FindCl(mxData.Dm) == null)
        {
            uCheckResultData msgRecData = CheckDataExistsByXmName(xmResult.Childs, recData.Dm + recData.Mc);
            if (msgRecData == null)
            {
                msgRecData = new uCheckResultData();
                msgRecData.Deep = 1;
                xmResult.Childs.Add(msgRecData);
                msgRecData.XmName = recData.Dm + recData.Mc;
            }
            uCheckResultData msgResult = new uCheckResultData();
            msgResult.Deep = 1;
            msgRecData.Childs.Add(msgResult);
            msgResult.XmName = string.Format("配合比材料明细找不到对应材料-第{0}个材料", recData.Clmx.IndexOf(mxData) + 1);
            msgResult.DocName = doc.DocName;
            msgResult.DocID = doc.DocID;
            msgResult.TblName = tbl.HeadName;
            msgResult.TblID = tbl.TableName;
            msgResult.RecName = mxData.Dm;
            msgResult.RecID = mxData.RecID;
            msgResult.PRecID = recData.RecID;
            msgResult.Idx = recData.Clmx.IndexOf(mxData);
            msgResult.PIdx = tbl.IndexOf(recData);
            msgResult.Sm = string.Format("[{0}-{1}-第{2}个材料-第{3}个明细]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Clmx.IndexOf(mxData) + 1);
            uErrorMxData cldy = new uErrorMxData();
            cldy.Name = "材料对应";
            cldy.Remark = "找不到对应材料";
            cldy.Col = 2;
            msgResult.MxList.Add(cldy);
        }
    }

    /// <summary>
    /// 工程费用汇总
    /// </summary>
    private void CheckFormatData_Gcfyhz(uCheckTypeData checkType)
    {
        uDictionary ownerDic = null;
        uCheckResultData schResult = null;
        for (int i = 0; i < _SjData.Count; i++)
        {
            uDataDoc doc = _SjData[i] as uDataDoc;
            if (doc.TableExists("FYB"))
            {
                 ownerDic = GetOwnerTblDic(doc);
                uFyDataTbl tbl = doc.TableByName("FYB") as uFyDataTbl;
                schResult = CheckDataExists(_CheckResultList, 701, checkType);
                // The total-category check also runs whenever _Checkfyhjlb is set, whatever the
                // Condition says. It runs once per FYB table, not once per row.
                if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType) || _Checkfyhjlb)
                    CheckFormatData_Gcfyhz_hjfylbyl(tbl, doc, checkType,schResult);
                for (int j = 0; j < tbl.Count; j++)
                {

                    uFyData recData = tbl[j] as uFyData;
                    // The variable check uses _FyblDic together with the document's own variables,
                    // as the fee-table check does.
                    if (_CheckFybl)
                    {
                        schResult = CheckDataExists(_CheckResultList, 702, checkType);
                        if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Gcfyhz_fyblyc(recData, tbl, doc, checkType, schResult, ownerDic);
                    }
                     if (_CheckFylb)
                    {

                        schResult = CheckDataExists(_CheckResultList, 703, checkType);
                        if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                            CheckFormatData_Gcfyhz_fylbyc(recData, tbl, doc, checkType, schResult);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds the variables a document defines for itself: "费率" plus every non-empty FyVar in its
    /// FYB, GFB and SJB tables, in that order. For a repeated variable, the first name found is
    /// kept.
    /// </summary>
    private uDictionary GetOwnerTblDic(uDataDoc doc)
    {
        uDictionary ret = new uDictionary();
        uDictionaryData fData = new uDictionaryData();
        fData.Code = "费率";
        fData.Name = "费率";
        ret.Add(fData);
        GetOwnerTblDicByName(ret,doc,"FYB");
        GetOwnerTblDicByName(ret, doc, "GFB");
        GetOwnerTblDicByName(ret, doc, "SJB");
        return ret;
    }
    /// <summary>
    /// Adds one table's FyVar codes to dic. A missing table adds nothing.
    /// </summary>
    private void GetOwnerTblDicByName(uDictionary dic, uDataDoc doc,string tablename)
    {
        if (doc.TableExists(tablename))
        {
            uFyDataTbl fyb = doc.TableByName(tablename) as uFyDataTbl;
            for (int j = 0; j < fyb.Count; j++)
            {
                uFyData fyb_rec = fyb[j] as uFyData;
                if (!string.IsNullOrEmpty(fyb_rec.FyVar))
                {
                    if (dic.FindKey(fyb_rec.FyVar) == null)
                    {
                        uDictionaryData fData = new uDictionaryData();
                        fData.Code = fyb_rec.FyVar;
                        fData.Name = fyb_rec.Name;
                        dic.Add(fData);
                    }
                }
            }
        }
    }
 
    /// <summary>
    /// 工程费用汇总中 单位工程总成无法与费用行对应(列表) 
    /// </summary>
    private void CheckFormatData_Gcfyhz_hjfylbyl(uFyDataTbl tbl,uDataDoc doc,  uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // The settings root attribute lists the category codes that mark the unit-project total.
        // An empty or missing attribute skips the check, as with the default empty settings
        // document.
        string hjbm = _setXml.DocumentElement.GetAttribute("单位工程总价类别编码");
        //单位工程总价类别编码
        if (!string.IsNullOrEmpty(hjbm))
        {
            // A row matches when its non-empty category is a substring of that attribute: with
            // "ZJ,HJ", a row with category "HJ" satisfies it. If no row matches, one message is
            // written for the whole table.
            if (!tbl.Cast<uFyData>().Any(x => !string.IsNullOrEmpty(x.Fylb) && hjbm.Contains(x.Fylb)))
            {
                uCheckResultData msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                xmResult.Childs.Add(msgResult);
                msgResult.XmName = "[未指定单位工程造价合计费用类别]";
                msgResult.DocName = doc.DocName;
                msgResult.DocID = doc.DocID;
                msgResult.TblName = tbl.HeadName;
                msgResult.TblID = tbl.TableName;
                msgResult.Sm = string.Format("[{0}-{1}]", doc.DocName, tbl.HeadName);
            }
        }
    }
    /// <summary>
    /// 费用变量有误  计算公式中存在未知变量 
    /// </summary>
    private void CheckFormatData_Gcfyhz_fyblyc(uFyData recData,
        uFyDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult, uDictionary ownerDic)
    {
        // Same tokenising rules as the fee-table variable check, but identifiers are looked up in
        // _FyblDic rather than in a passed list.
        if (!string.IsNullOrEmpty(recData.Jss))
        {
            Parser parser = new Parser();
            List<string> errorList = new List<string>();
            try
            {
                parser.Buf = recData.Jss;
                bool eoc = false;
                while (!eoc)
                {
                    WordType wType = parser.GetWord();
                    string curTxt = parser.AsString;
                    switch (wType)
                    {
                        case WordType.Number:
                            errorList.Add(curTxt);
                            break;
                        case WordType.Ident:
                            // An identifier passes if either the standard list or this document's
                            // own FyVar list has it.
                            if (_FyblDic.FindKey(curTxt) == null && ownerDic.FindKey(curTxt) == null)
                            {
                                errorList.Add(curTxt);
                            }
                            break;
                        case WordType.Nul:
                        case WordType.Semicolon:
                            eoc = true;
                            break;
                    }
                }
            }
            catch
            {
            }
            if (errorList.Count > 0)
            {
                uCheckResultData msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                xmResult.Childs.Add(msgResult);
                string varStr = "";
                foreach (string var in errorList)
                {
                    if (string.IsNullOrEmpty(varStr))
                    {
                        varStr += "\"" + var + "\"";
                    }
                    else
                    {
                        varStr += "、\"" + var + "\"";
                    }
                }
                msgResult.XmName = string.Format("[第{0}个项目-计算公式可能有误,数据标准中不存在变量\"{1}\"]", tbl.IndexOf(recData) + 1, varStr);
                msgResult.DocName = doc.DocName;
                msgResult.DocID = doc.DocID;
                msgResult.TblName = tbl.HeadName;
                msgResult.TblID = tbl.TableName;
                msgResult.RecName = recData.Name;
                msgResult.RecID = recData.RecID;
                msgResult.Idx = tbl.IndexOf(recData);
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
                uErrorMxData fybl = new uErrorMxData();
                fybl.Name = "公式";
                fybl.Remark = "公式不能识别";
                fybl.Col = 5;
                msgResult.MxList.Add(fybl);
            }
        }
    }
    /// <summary>
    /// 费用费率有误  存在没有的费用类别 
    /// </summary>
    private void CheckFormatData_Gcfyhz_fylbyc(uFyData recData,
        uFyDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
    {
        if (!string.IsNullOrEmpty(recData.Fylb))
        {
            // Unknown categories are those not found in _FylbDic. Empty categories are ignored.
            if (_FylbDic.FindKey(recData.Fylb) == null)
            {
                uCheckResultData msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                xmResult.Childs.Add(msgResult);
                msgResult.XmName = string.Format("[第{0}个项目-费用类别可能有误,数据标准中不存在类别\"{1}\"]", tbl.IndexOf(recData) + 1, recData.Fylb);
                msgResult.DocName = doc.DocName;
                msgResult.DocID = doc.DocID;
                msgResult.TblName = tbl.HeadName;
                msgResult.TblID = tbl.TableName;
                msgResult.RecName = recData.Name;
                msgResult.RecID = recData.RecID;
                msgResult.Idx = tbl.IndexOf(recData);
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
                uErrorMxData fylb = new uErrorMxData();
                fylb.Name = "费用类别";
                fylb.Remark = "费用变量在数据标准中不存在";
                fylb.Col = 13;
                msgResult.MxList.Add(fylb);
            }
        }
    }
    /// <summary>
    /// 出现重复的费用类别核算的费用构成 
    /// </summary>
    protected void CheckFormatData_Gcfyhz_fylbcf(uCheckTypeData checkType)
    {
        // Item 704 is not part of CheckFormatDataCommon; this protected pass runs it when invoked.
        // Every qualifying FYB row is recorded, and pruning keeps only categories used by two or
        // more rows of the same document.
        for (int i = 0; i < _SjData.Count; i++)
        {
            uDataDoc doc = _SjData[i] as uDataDoc;
            if (doc.TableExists("FYB"))
            {
                var schResult = CheckDataExists(_CheckResultList, 704, checkType);
                if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                {
                    uFyDataTbl tbl = doc.TableByName("FYB") as uFyDataTbl;
                    foreach (uFyData recData in tbl)
                    {
                        CheckFormatData_Gcfyhz_fylbcf(recData, tbl, doc, checkType, schResult);
                    }
                    // Pruning runs after each document, so duplicates are judged only within one
                    // FYB table.
                    DeleteNoDupData(checkType, 704);
                }
            }
        }
    }
    /// <summary>
    /// 出现重复的费用类别核算的费用构成 
    /// </summary>
    protected void CheckFormatData_Gcfyhz_fylbcf(uFyData recData, uFyDataTbl tbl, uDataDoc doc,
        uCheckTypeData checkType, uCheckResultData xmResult)
    {
        // Only top-level rows (Deep 1) with a category other than "其他税金" are recorded. Two Deep-1
        // rows both with category "规费" leave a group of two after pruning, while a category used
        // once is dropped.
        if (!string.IsNullOrEmpty(recData.Fylb) && recData.Fylb != "其他税金" && recData.Deep == 1)
        {
            uCheckResultData msgRecData = CheckDataExistsByDocId(xmResult.Childs, doc.DocID);
            if (msgRecData == null)
            {
                msgRecData = new uCheckResultData();
                msgRecData.Deep = 1;
                xmResult.Childs.Add(msgRecData);
                msgRecData.XmName = doc.DocName;
                msgRecData.DocID = doc.DocID;
            }
            // Inside the document group, the category text itself names the group, so rows sharing
            // a category collect together.
            uCheckResultData fylb = CheckDataExistsByXmName(msgRecData.Childs, recData.Fylb);

            if (fylb == null)
            {
                fylb = new uCheckResultData();
                fylb.Deep = 1;
                msgRecData.Childs.Add(fylb);
                fylb.XmName = recData.Fylb;
            }

            uCheckResultData fylbcfrec = new uCheckResultData();
            fylbcfrec.Deep = 1;
            fylb.Childs.Add(fylbcfrec);
            fylbcfrec.XmName = string.Format("[{0}]", recData.Name);
            fylbcfrec.DocName = doc.DocName;
            fylbcfrec.DocID = doc.DocID;
            fylbcfrec.TblName = tbl.HeadName;
            fylbcfrec.TblID = tbl.TableName;
            fylbcfrec.RecName = recData.Name;
            fylbcfrec.RecID = recData.RecID;
            fylbcfrec.Idx = tbl.IndexOf(recData);
            fylbcfrec.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            uErrorMxData fylbcf = new uErrorMxData();
            fylbcf.Name = "费用类别";
            fylbcf.Remark = "费用类别重复";
            fylbcf.Col = 13;
            fylbcfrec.MxList.Add(fylbcf);
        }
    }
    /// <summary>
    /// 主要是计算表
    /// </summary>
    private void CheckFormatData_Zhdjjs(uCheckTypeData checkType)
    {
        uDictionary ownerDic = null;
        for (int i = 0; i < _SjData.Count; i++)
        {
            uDataDoc doc = _SjData[i] as uDataDoc;
            if (doc.TableExists("ZHDJJSB"))
            {
                uCheckResultData schResult = null;
                uZhdjjsbDataTbl tbl = doc.TableByName("ZHDJJSB") as uZhdjjsbDataTbl;
                for (int j = 0; j < tbl.Count; j++)
                {
                    uZhdjjsbData recData = tbl[j] as uZhdjjsbData;
                    // Each calculation record gets a variable list built from its own fee lines,
                    // so a formula may reference variables defined in that record. Unlike the
                    // document-level list it does not add "费率", which _FyblDic1 already holds.
                    ownerDic = GetOwnerTblDic(recData.Fymx);
                    for (int k = 0; k < recData.Fymx.Count; k++)
                    {
                        uZhdjjsbFyData mxData = recData.Fymx[k] as uZhdjjsbFyData;
                        // Item 801 checks formulas against _FyblDic1 plus the record's own
                        // variables; item 802 checks categories against _FylbDic.
                        if (_CheckFybl)
                        {
                            schResult = CheckDataExists(_CheckResultList, 801, checkType);
                            if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                                CheckFormatData_Zhdjjs_fyblyc(mxData, recData, tbl, doc, checkType, schResult, _FyblDic1, ownerDic);
                        }
                        if (_CheckFylb)
                        {
                            schResult = CheckDataExists(_CheckResultList, 802, checkType);
                            if (schResult.Condition == null || schResult.Condition.Split(new char[] { ',' }).Contains(_CalcType))
                                CheckFormatData_Zhdjjs_fylbyc(mxData, recData, tbl, doc, checkType, schResult, _FylbDic);

                        }
                    }
                }
            }
        }

    }
    /// <summary>
    /// 根据标准增加指定的变量
    /// </summary>
    public void AddVarToDic(uDictionary dic, string code, string name, string aliasName)
    {
        // A null dictionary is ignored.
        if (dic != null)
        {
            // The entry is added only when no existing entry has the same Code, so calling this
            // twice for one code keeps the first name and alias.
            if (!dic.Cast<uDictionaryData>().Any(x => x.Code == code))
            {
                uDictionaryData newData = new uDictionaryData();
                newData.Code = code;
                newData.Name = name;
                newData.AliasName = aliasName;
                dic.Add(newData);
            }
        }
    }
    /// <summary>
    /// 计算表费用变量有误（非空） 
    /// </summary>
    private void CheckFormatData_Zhdjjs_fyblyc(uZhdjjsbFyData mxData, uZhdjjsbData recData,
        uZhdjjsbDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult, uDictionary fyblDic, uDictionary ownerDic)
    {
        // Parses the fee line's formula Gs with the same rules as the fee-table check, so literal
        // numbers and unknown identifiers are reported.
        if (!string.IsNullOrEmpty(mxData.Gs))
        {
            Parser parser = new Parser();
            List<string> errorList = new List<string>();
            try
            {
                parser.Buf = mxData.Gs;
                bool eoc = false;
                while (!eoc)
                {
                    WordType wType = parser.GetWord();
                    string curTxt = parser.AsString;
                    switch (wType)
                    {
                        case WordType.Number:
                            errorList.Add(curTxt);
                            break;
                        case WordType.Ident:
                            if (fyblDic.FindKey(curTxt) == null && ownerDic.FindKey(curTxt) == null)
                            {
                                errorList.Add(curTxt);
                            }
                            break;
                        case WordType.Nul:
                        case WordType.Semicolon:
                            eoc = true;
                            break;
                    }
                }
            }
            catch
            {
            }
            if (errorList.Count > 0)
            {
                uCheckResultData msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                xmResult.Childs.Add(msgResult);
                string varStr = "";
                foreach (string var in errorList)
                {
                    if (string.IsNullOrEmpty(varStr))
                    {
                        varStr += "\"" + var + "\"";
                    }
                    else
                    {
                        varStr += "、\"" + var + "\"";
                    }
                }
                // The item number is the line's 1-based position in Fymx. RecID/PRecID and
                // Idx/PIdx locate both the line and its parent calculation record.
                msgResult.XmName = string.Format("[第{0}个项目-计算公式可能有误,数据标准中不存在变量\"{1}\"]", recData.Fymx.IndexOf(mxData) + 1, varStr);
                msgResult.DocName = doc.DocName;
                msgResult.DocID = doc.DocID;
                msgResult.TblName = tbl.HeadName;
                msgResult.TblID = tbl.TableName;
                msgResult.RecName = recData.DjJsbId;
                msgResult.RecID = mxData.RecID;
                msgResult.PRecID = recData.RecID;
                msgResult.Idx = recData.Fymx.IndexOf(mxData);
                msgResult.PIdx = tbl.IndexOf(recData);
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个计算表-第{3}个费用]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Fymx.IndexOf(mxData) + 1);
                uErrorMxData gs = new uErrorMxData();
                gs.Name = "公式";
                gs.Remark = "公式不能识别";
                gs.Col = 3;
                msgResult.MxList.Add(gs);
            }
        }
    }
    /// <summary>
    /// 费用类别有误（非已知） 
    /// </summary>
    private void CheckFormatData_Zhdjjs_fylbyc(uZhdjjsbFyData mxData, uZhdjjsbData recData,
        uZhdjjsbDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult, uDictionary fylbDic)
    {
        // A non-empty category not found in fylbDic is reported once per fee line. An empty
        // category is skipped.
        if (!string.IsNullOrEmpty(mxData.Fylb))
        {
            if (fylbDic.FindKey(mxData.Fylb) == null)
            {
                uCheckResultData msgResult = new uCheckResultData();
                msgResult.Deep = 1;
                xmResult.Childs.Add(msgResult);
                msgResult.XmName = string.Format("[第{0}个项目-费用类别可能有误,数据标准中不存在类别\"{1}\"]", recData.Fymx.IndexOf(mxData) + 1, mxData.Fylb);
                msgResult.DocName = doc.DocName;
                msgResult.DocID = doc.DocID;
                msgResult.TblName = tbl.HeadName;
                msgResult.TblID = tbl.TableName;
                msgResult.RecName = mxData.Mc;
                msgResult.RecID = mxData.RecID;
                msgResult.PRecID = recData.RecID;
                msgResult.Idx = recData.Fymx.IndexOf(mxData);
                msgResult.PIdx = tbl.IndexOf(recData);
                msgResult.Sm = string.Format("[{0}-{1}-第{2}个计算表-第{3}个费用]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Fymx.IndexOf(mxData) + 1);
                uErrorMxData fylb = new uErrorMxData();
                fylb.Name = "费用类别";
                fylb.Remark = "费用类别重复";
                fylb.Col = 10;
                msgResult.MxList.Add(fylb);
            }
        }
    }

    /// <summary>
    /// 计算表费用明细中的变量清单
    /// </summary>
    private uDictionary GetOwnerTblDic(uZhdjjsbFyDataList fymx)
    {
        // Maps each line's FyVar to its Mc for lines that have a variable, keeping the first
        // occurrence. An empty Fymx gives an empty list.
        uDictionary ret = new uDictionary();
        for (int j = 0; j < fymx.Count; j++)
        {
            uZhdjjsbFyData dwfymx_rec = fymx[j] as uZhdjjsbFyData;
            if (!string.IsNullOrEmpty(dwfymx_rec.FyVar))
            {
                // A variable defined twice in one record is added once, with the name from the
                // earlier line.
                if (ret.FindKey(dwfymx_rec.FyVar) == null)
                {
                    uDictionaryData fData = new uDictionaryData();
                    fData.Code = dwfymx_rec.FyVar;
                    fData.Name = dwfymx_rec.Mc;
                    ret.Add(fData);
                }
            }
        }
        return ret;
    }
}
}
