/*
 * Holds one costing line item as a flat record. It stores a code and name, a quantity, unit prices
 * and totals for labour, machine, material, main material and equipment, and a rate, amount and
 * total for each fee kind. It also keeps a parallel set of 定额 values, free extension slots, and
 * owned lists for fee details, material details, nested child records of this same class,
 * replacement tables and a quantity calculation sheet. Nothing here computes one value from
 * another: values are only stored, reset by Clear, copied by AssignFrom, mapped to XML by name in
 * XMLEncode/XMLDecode, and written positionally by SaveToStream/LoadFromStream. The binary layout
 * has no field names, so those two methods must keep the same order and the same version gates.
 */
using System;
using System.Xml;
using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// 清单定额数据类
    /// </summary>
    public class uQdDeData : uRecBase
    {
        /// <summary>
        /// The string fields in this class start as null, and Clear puts them back to null rather
        /// than to an empty string, so the XML and binary writers are handed null for any text that
        /// was never set.
        /// </summary>
        private string _Xh;         // 序号
        private string _Deh;        // 定额号
        private string _Xmmc;       // 项目名称
        private string _Dw;         // 单位
        /// <summary>
        /// Dj, Rgf, Jxf and Clf are per-unit values. The matching totals further down are separate
        /// fields that this class never derives from them, so changing a unit price alone leaves
        /// its total as it was.
        /// </summary>
        private double _Dj;         // 单价(基价)
        private double _Rgf;        // 人工费
        private double _Jxf;        // 机械费
        private double _Clf;        // 材料费
        private string _Xmtz;       // 项目特征
        private string _Gznr;       // 工作内容
        private string _Desm;       // 定额说明
        /// <summary>
        /// Gcl is the numeric quantity and Gcljss its formula as free text. The two are stored
        /// independently, and Gcljsb further down keeps a structured calculation list alongside
        /// them, with no link enforced between the three.
        /// </summary>
        private double _Gcl;        // 工程量
        private string _Gcljss;     // 工程量计算式
        /// <summary>
        /// By its own comment Hj is Gcl times Dj, for example Gcl 12.5 with Dj 80 gives Hj 1000,
        /// but no code in this class performs that multiplication. Hj is stored, copied and
        /// serialized exactly as assigned.
        /// </summary>
        private double _Hj;         // 合计(=工程量*基价)
        private double _Rghj;       // 人工合计(工程量*人工费)
        private double _Jxhj;       // 机械合计
        private double _Clhj;       // 材料合计
        /// <summary>
        /// Main material and equipment each have a unit value and a total, and Zcsbf/Zcsbhj form a
        /// third pair beside them. None of these three pairs is summed from the others here.
        /// </summary>
        private double _Zcf;        // 主材费
        private double _Zchj;       // 主材合计
        private double _Sbf;        // 设备费
        private double _Sbhj;       // 设备合计
        private double _Zcsbf;      // 主材设备费
        private double _Zcsbhj;     // 主材设备合计

        /// <summary>
        /// The ten 降差 fields, together with Jgdj, Jghj, Wjjdj and Wjjhj below, form the one block
        /// that SaveToStream writes only when Version is at least 2001. LoadFromStream reads it
        /// only when LoadVersion is at least 2001.
        /// </summary>
        private double _Rgjcdj;     // 人工降差单价
        private double _Rgjchj;     // 人工降差合计
        private double _Cljcdj;     // 材料降差单价
        private double _Cljchj;     // 材料降差合计
        private double _Jxjcdj;     // 机械降差单价
        private double _Jxjchj;     // 机械降差合计
        private double _Zcjcdj;     // 主材降差单价
        private double _Zcjchj;     // 主材降差合计
        private double _Sbjcdj;     // 设备降差单价
        private double _Sbjchj;     // 设备降差合计

        /// <summary>
        /// These four sit inside the version-2001 binary block with the 降差 fields, but _Hssm after
        /// them does not. Moving _Hssm into or out of that block would change where every later
        /// value falls in existing streams.
        /// </summary>
        private double _Jgdj;       // 价格单价
        private double _Jghj;       // 价格合计
        private double _Wjjdj;      // 未降价单价
        private double _Wjjhj;      // 未降价合计
        private string _Hssm;       // 换算说明

        /// <summary>
        /// The six adjustment fields are written and read in every binary version, immediately
        /// after _Hssm. Each factor, unit value and total is stored independently.
        /// </summary>
        private double _Rgtzxs;     // 人工调整系数
        private double _Rgtzdj;     // 人工调整单价
        private double _Rgtzhj;     // 人工调整合计
        private double _Jxtzxs;     // 机械调整系数
        private double _Jxtzdj;     // 机械调整单价
        private double _Jxtzhj;     // 机械调整合计

        /// <summary>
        /// Most fee kinds below come as a rate in percent, an amount and a total; for example Glfl
        /// 8 stands for 8 percent. Zhf has only an amount and a total. No fee amount is computed
        /// from its rate or from any base inside this class.
        /// </summary>
        private double _Glfl;       // 管理费率(%)
        private double _Glf;        // 管理费
        private double _Glfhj;      // 管理费合计
        private double _Lrfl;       // 利润费率(%)
        private double _Lr;         // 利润费
        private double _Lrhj;       // 利润费合计
        private double _Zhf;        // 专项费
        private double _Zhfhj;      // 专项费合计
        private double _Fxfl;       // 风险费率(%)
        private double _Fxf;        // 风险费
        private double _Fxfhj;      // 风险费合计
        private double _Csfl;       // 措施费率(%)
        private double _Csf;        // 措施费
        private double _Csfhj;      // 措施费合计
        private double _Aqwmsgfl;   // 安全文明施工费率(%)
        private double _Aqwmsgf;    // 安全文明施工费
        private double _Aqwmsgfhj;  // 安全文明施工费 合计
        private double _Qtcsfl;     // 其他措施费率(%)
        private double _Qtcsf;      // 其他措施费
        private double _Qtcsfhj;    // 其他措施费 合计
        private double _Gffl;       // 规费费率(%)
        private double _Gf;         // 规费
        private double _Gfhj;       // 规费合计
        private double _Sjfl;       // 税金率(%)
        private double _Sj;         // 税金
        private double _Sjhj;       // 税金合计

        /// <summary>
        /// Working-day quantity and its total are kept as two plain doubles, with no link to Gcl
        /// enforced here.
        /// </summary>
        private double _Grsl;           // 工日数量
        private double _Grslhj;         // 工日数量合计

        /// <summary>
        /// This 定额 group of twenty-four doubles runs beside the fee fields above as separate
        /// values, so one record can carry both figures for the same cost. All twenty-four are
        /// written in every binary version, in the declared order.
        /// </summary>
        private double _Dergf;          // 人工费(定额)
        private double _Declf;          // 材料费(定额)
        private double _Dejxf;          // 机械费(定额)
        private double _Derghj;         // 人工费合计(定额)
        private double _Declhj;         // 材料费合计(定额)
        private double _Dejxhj;         // 机械费合计(定额)
        private double _Deglf;          // 管理费(定额)
        private double _Deglfhj;        // 管理费合计(定额)
        private double _Delr;           // 利润(定额)
        private double _Delrhj;         // 利润合计(定额)
        private double _Dezhf;          // 专项费(定额)
        private double _Dezhfhj;        // 专项费合计(定额)
        private double _Decsf;          // 措施费(定额)
        private double _Decsfhj;        // 措施费合计(定额)
        private double _Deaqwmsgf;      // 安全文明施工费(定额)
        private double _Deaqwmsgfhj;    // 安全文明施工费合计(定额)
        private double _Deqtcsf;        // 其他措施费(定额)
        private double _Deqtcsfhj;      // 其他措施费合计(定额)
        private double _Degf;           // 规费(定额)
        private double _Degfhj;         // 规费合计(定额)
        private double _Desj;           // 系数(定额)
        private double _Desjhj;         // 系数合计(定额)
        private double _Degrsl;         // 工日数量(定额)
        private double _Degrslhj;       // 工日数量合计(定额)

        /// <summary>
        /// The four estimated and subtotal values are stored independently of IsZy and Zy; setting
        /// IsZy does not change them.
        /// </summary>
        private double _Zgcldj;         // 暂估材料单价
        private double _Zgclhj;         // 暂估材料合计
        private double _Zgxj;           // 暂估小计
        private double _Zdxj;           // 直达小计

        // 获取时的定额标准代码
        private string _Djjsbid;
        // 获取时的定额标准名称
        private string _Djjsbname;
        // 费用明细
        private uZhdjjsbFyDataList _Fymx = new uZhdjjsbFyDataList();
        // 备注
        private string _Bz;
        // 是否暂估
        private bool _IsZy;
        // 暂估内容
        private string _Zy;
        /// <summary>
        /// Klb is a plain string with no logic attached here. XMLEncode writes it as an attribute,
        /// and the binary format writes it right after _Zy.
        /// </summary>
        private string _Klb;// 扩φ表

        // 清单定额数据类型
        private int _Qdtype = 0;
        // 清单定额状态
        private int _QdStatus = 0;

        //-----------------------------------------------
        // 费用类别
        private string _Fylb;
        // 计算基数公式
        private string _Jsjsgs;
        // 计算基数说明
        private string _Jsjssm;
        // 计算基数
        private double _Jsjs;
        // 费率
        private double _Fl;
        // 是否是否按照费率进行计算计算
        private bool _CalcByFl;

        // 扩展属性
        private string _Ext1;
        /// <summary>
        /// Together with _Ext1 just above, the twenty string slots are written in every binary
        /// version. The five bool slots that follow are written only from version 2002 on.
        /// </summary>
        private string _Ext2;
        private string _Ext3;
        private string _Ext4;
        private string _Ext5;
        private string _Ext6;
        private string _Ext7;
        private string _Ext8;
        private string _Ext9;
        private string _Ext10;
        private string _Ext11;
        private string _Ext12;
        private string _Ext13;
        private string _Ext14;
        private string _Ext15;
        private string _Ext16;
        private string _Ext17;
        private string _Ext18;
        private string _Ext19;
        private string _Ext20;
        /// <summary>
        /// The ExtB flags default to false. A binary load whose LoadVersion is below 2002 does not
        /// read them, so they keep their prior values.
        /// </summary>
        private bool _ExtB1;
        private bool _ExtB2;
        private bool _ExtB3;
        private bool _ExtB4;
        private bool _ExtB5;

        //----------------------费用系数-----------------------
        // 费用定额单价
        private double _Dedj = 0;
        // 费用定额合价
        private double _Dehj = 0;

        //----------------------费用系数不包含机械费-----------------------
        // 费用不含机械费单价
        private double _Fjsdj = 0;
        // 费用不含机械费合价
        private double _Fjshj = 0;

        // 材料明细
        private uDeClDataList _Clmx = new uDeClDataList();
        // 下级子项（这里只有是主节点才能够用）
        private NorDataList _Childs = new NorDataList();

        //-----------------------------------------------
        // 项目特征替换名称存储
        private uDynCellDataTbl _Xmtzs = new uDynCellDataTbl();
        // 工作内容替换名称存储
        private uDynCellDataTbl _Gznrs = new uDynCellDataTbl();
        // 扩展区域配置
        private uDynCellDataTbl _Exts = new uDynCellDataTbl();
        // 工程量计算式
        private uGcljsDataList _Gcljsb = new uGcljsDataList();
        //-----------------------------------------------

        public uQdDeData()
        {
            // Each assignment overwrites the one before it, so Version is 2005 once the
            // constructor finishes. SaveToStream compares Version against 2001, 2002, 2003, 2004
            // and 2005, so a newly built record writes every optional block. Adding a new block
            // needs a higher number assigned last here and matching gates in both stream methods.
            base.Version = 2001;    // 增加父节点级联索引数据
            base.Version = 2002;    // 增加5个扩展分类属性
            base.Version = 2003;    // 增加5费用定额三个费用系数
            base.Version = 2004;    // 工程量计算书
            base.Version = 2005;    // 增加费用类别系数
            // Sets the child list's item type to this class, so Childs can hold nested uQdDeData
            // records to any depth. A list assigned later through the Childs setter keeps whatever
            // item type it already had.
            _Childs.ItemType = typeof(uQdDeData);
        }

        // 序号
        [XmlAttrib()]
        public string Xh
        {
            // The accessors here and below pass values straight through, with no validation,
            // trimming or null handling. Null, empty and negative values are all kept as given.
            get { return _Xh; }
            set { _Xh = value; }
        }
        // 定额号
        [XmlAttrib()]
        public string Deh
        {
            get { return _Deh; }
            set { _Deh = value; }
        }
        // 项目名称
        [XmlAttrib()]
        public string Xmmc
        {
            get { return _Xmmc; }
            set { _Xmmc = value; }
        }
        // 单位
        [XmlAttrib()]
        public string Dw
        {
            get { return _Dw; }
            set { _Dw = value; }
        }
        // 单价(基价)
        [XmlAttrib()]
        public double Dj
        {
            get { return _Dj; }
            set { _Dj = value; }
        }
        // 人工费
        [XmlAttrib()]
        public double Rgf
        {
            get { return _Rgf; }
            set { _Rgf = value; }
        }
        // 机械费
        [XmlAttrib()]
        public double Jxf
        {
            get { return _Jxf; }
            set { _Jxf = value; }
        }
        // 材料费
        [XmlAttrib()]
        public double Clf
        {
            get { return _Clf; }
            set { _Clf = value; }
        }
        // 项目特征
        [XmlAttrib()]
        public string Xmtz
        {
            get { return _Xmtz; }
            set { _Xmtz = value; }
        }
        // 工作内容
        [XmlAttrib()]
        public string Gznr
        {
            get { return _Gznr; }
            set { _Gznr = value; }
        }
        // 说明
        [XmlAttrib()]
        public string Desm
        {
            get { return _Desm; }
            set { _Desm = value; }
        }
        // 工程量
        [XmlAttrib()]
        public double Gcl
        {
            // No range check is done on the quantity: zero or negative values are stored,
            // serialized and copied unchanged.
            get { return _Gcl; }
            set { _Gcl = value; }
        }
        // 工程量计算式
        [XmlAttrib()]
        public string Gcljss
        {
            get { return _Gcljss; }
            set { _Gcljss = value; }
        }
        // 合计(=工程量*基价)
        [XmlAttrib()]
        public double Hj
        {
            // The setter does not recompute Hj from Gcl and Dj, nor does the Gcl or Dj setter
            // touch Hj. The three only agree if the code that assigns them keeps them in step.
            get { return _Hj; }
            set { _Hj = value; }
        }
        // 人工合计(工程量*人工费)
        [XmlAttrib()]
        public double Rghj
        {
            get { return _Rghj; }
            set { _Rghj = value; }
        }
        // 机械合计
        [XmlAttrib()]
        public double Jxhj
        {
            get { return _Jxhj; }
            set { _Jxhj = value; }
        }
        // 材料合计
        [XmlAttrib()]
        public double Clhj
        {
            get { return _Clhj; }
            set { _Clhj = value; }
        }
        // 主材费
        [XmlAttrib()]
        public double Zcf
        {
            get { return _Zcf; }
            set { _Zcf = value; }
        }
        // 主材合计
        [XmlAttrib()]
        public double Zchj
        {
            get { return _Zchj; }
            set { _Zchj = value; }
        }
        // 设备费
        [XmlAttrib()]
        public double Sbf
        {
            get { return _Sbf; }
            set { _Sbf = value; }
        }
        // 设备合计
        [XmlAttrib()]
        public double Sbhj
        {
            get { return _Sbhj; }
            set { _Sbhj = value; }
        }
        // 主材设备费
        [XmlAttrib()]
        public double Zcsbf
        {
            get { return _Zcsbf; }
            set { _Zcsbf = value; }
        }
        // 主材设备合计
        [XmlAttrib()]
        public double Zcsbhj
        {
            get { return _Zcsbhj; }
            set { _Zcsbhj = value; }
        }

        // 人工降差单价
        [XmlAttrib()]
        public double Rgjcdj
        {
            get { return _Rgjcdj; }
            set { _Rgjcdj = value; }
        }
        // 人工降差合计
        [XmlAttrib()]
        public double Rgjchj
        {
            get { return _Rgjchj; }
            set { _Rgjchj = value; }
        }
        // 材料降差单价
        [XmlAttrib()]
        public double Cljcdj
        {
            get { return _Cljcdj; }
            set { _Cljcdj = value; }
        }
        // 材料降差合计
        [XmlAttrib()]
        public double Cljchj
        {
            get { return _Cljchj; }
            set { _Cljchj = value; }
        }
        // 机械降差单价
        [XmlAttrib()]
        public double Jxjcdj
        {
            get { return _Jxjcdj; }
            set { _Jxjcdj = value; }
        }
        // 机械降差合计
        [XmlAttrib()]
        public double Jxjchj
        {
            get { return _Jxjchj; }
            set { _Jxjchj = value; }
        }
        // 主材降差单价
        [XmlAttrib()]
        public double Zcjcdj
        {
            get { return _Zcjcdj; }
            set { _Zcjcdj = value; }
        }
        // 主材降差合计
        [XmlAttrib()]
        public double Zcjchj
        {
            get { return _Zcjchj; }
            set { _Zcjchj = value; }
        }
        // 设备降差单价
        [XmlAttrib()]
        public double Sbjcdj
        {
            get { return _Sbjcdj; }
            set { _Sbjcdj = value; }
        }
        // 设备降差合计
        [XmlAttrib()]
        public double Sbjchj
        {
            get { return _Sbjchj; }
            set { _Sbjchj = value; }
        }

        // 价格单价
        [XmlAttrib()]
        public double Jgdj
        {
            get { return _Jgdj; }
            set { _Jgdj = value; }
        }
        // 价格合计
        [XmlAttrib()]
        public double Jghj
        {
            get { return _Jghj; }
            set { _Jghj = value; }
        }
        // 未降价单价
        [XmlAttrib()]
        public double Wjjdj
        {
            get { return _Wjjdj; }
            set { _Wjjdj = value; }
        }
        // 未降价合计
        [XmlAttrib()]
        public double Wjjhj
        {
            get { return _Wjjhj; }
            set { _Wjjhj = value; }
        }

        // 换算说明
        [XmlAttrib()]
        public string Hssm
        {
            get { return _Hssm; }
            set { _Hssm = value; }
        }

        // 人工调整系数
        [XmlAttrib()]
        public double Rgtzxs
        {
            get { return _Rgtzxs; }
            set { _Rgtzxs = value; }
        }
        // 人工调整单价
        [XmlAttrib()]
        public double Rgtzdj
        {
            get { return _Rgtzdj; }
            set { _Rgtzdj = value; }
        }
        // 人工调整合计
        [XmlAttrib()]
        public double Rgtzhj
        {
            get { return _Rgtzhj; }
            set { _Rgtzhj = value; }
        }
        // 机械调整系数
        [XmlAttrib()]
        public double Jxtzxs
        {
            get { return _Jxtzxs; }
            set { _Jxtzxs = value; }
        }
        // 机械调整单价
        [XmlAttrib()]
        public double Jxtzdj
        {
            get { return _Jxtzdj; }
            set { _Jxtzdj = value; }
        }
        // 机械调整合计
        [XmlAttrib()]
        public double Jxtzhj
        {
            get { return _Jxtzhj; }
            set { _Jxtzhj = value; }
        }

        // 管理费率(%)
        [XmlAttrib()]
        public double Glfl
        {
            // Holds the percentage figure itself, such as 8 for 8 percent. This class never
            // divides it by 100 or applies it, so Glf and Glfhj stay whatever was assigned.
            get { return _Glfl; }
            set { _Glfl = value; }
        }
        // 管理费
        [XmlAttrib()]
        public double Glf
        {
            get { return _Glf; }
            set { _Glf = value; }
        }
        // 管理费合计
        [XmlAttrib()]
        public double Glfhj
        {
            get { return _Glfhj; }
            set { _Glfhj = value; }
        }
        // 利润费率(%)
        [XmlAttrib()]
        public double Lrfl
        {
            get { return _Lrfl; }
            set { _Lrfl = value; }
        }
        // 利润费
        [XmlAttrib()]
        public double Lr
        {
            get { return _Lr; }
            set { _Lr = value; }
        }
        // 利润费合计
        [XmlAttrib()]
        public double Lrhj
        {
            get { return _Lrhj; }
            set { _Lrhj = value; }
        }
        // 专项费
        [XmlAttrib()]
        public double Zhf
        {
            get { return _Zhf; }
            set { _Zhf = value; }
        }
        // 专项费合计
        [XmlAttrib()]
        public double Zhfhj
        {
            get { return _Zhfhj; }
            set { _Zhfhj = value; }
        }
        // 风险费率(%)
        [XmlAttrib()]
        public double Fxfl
        {
            get { return _Fxfl; }
            set { _Fxfl = value; }
        }
        // 风险费
        [XmlAttrib()]
        public double Fxf
        {
            get { return _Fxf; }
            set { _Fxf = value; }
        }
        // 风险费合计
        [XmlAttrib()]
        public double Fxfhj
        {
            get { return _Fxfhj; }
            set { _Fxfhj = value; }
        }
        // 措施费率(%)
        [XmlAttrib()]
        public double Csfl
        {
            get { return _Csfl; }
            set { _Csfl = value; }
        }
        // 措施费
        [XmlAttrib()]
        public double Csf
        {
            get { return _Csf; }
            set { _Csf = value; }
        }
        // 措施费合计
        [XmlAttrib()]
        public double Csfhj
        {
            get { return _Csfhj; }
            set { _Csfhj = value; }
        }
        // 安全文明施工费率(%)
        [XmlAttrib()]
        public double Aqwmsgfl
        {
            get { return _Aqwmsgfl; }
            set { _Aqwmsgfl = value; }
        }
        // 安全文明施工费
        [XmlAttrib()]
        public double Aqwmsgf
        {
            get { return _Aqwmsgf; }
            set { _Aqwmsgf = value; }
        }
        // 安全文明施工费 合计
        [XmlAttrib()]
        public double Aqwmsgfhj
        {
            get { return _Aqwmsgfhj; }
            set { _Aqwmsgfhj = value; }
        }
        // 其他措施费率(%)
        [XmlAttrib()]
        public double Qtcsfl
        {
            get { return _Qtcsfl; }
            set { _Qtcsfl = value; }
        }
        // 其他措施费
        [XmlAttrib()]
        public double Qtcsf
        {
            get { return _Qtcsf; }
            set { _Qtcsf = value; }
        }
        // 其他措施费 合计
        [XmlAttrib()]
        public double Qtcsfhj
        {
            get { return _Qtcsfhj; }
            set { _Qtcsfhj = value; }
        }
        // 规费费率(%)
        [XmlAttrib()]
        public double Gffl
        {
            get { return _Gffl; }
            set { _Gffl = value; }
        }
        // 规费
        [XmlAttrib()]
        public double Gf
        {
            get { return _Gf; }
            set { _Gf = value; }
        }

        // 规费合计
        [XmlAttrib()]
        public double Gfhj
        {
            get { return _Gfhj; }
            set { _Gfhj = value; }
        }
        // 税金率(%)
        [XmlAttrib()]
        public double Sjfl
        {
            get { return _Sjfl; }
            set { _Sjfl = value; }
        }
        // 税金
        [XmlAttrib()]
        public double Sj
        {
            get { return _Sj; }
            set { _Sj = value; }
        }
        // 税金合计
        [XmlAttrib()]
        public double Sjhj
        {
            get { return _Sjhj; }
            set { _Sjhj = value; }
        }

        // 工日数量
        [XmlAttrib()]
        public double Grsl
        {
            get { return _Grsl; }
            set { _Grsl = value; }
        }
        // 工日数量合计
        [XmlAttrib()]
        public double Grslhj
        {
            get { return _Grslhj; }
            set { _Grslhj = value; }
        }

        // 人工费(定额)
        [XmlAttrib()]
        public double Dergf
        {
            get { return _Dergf; }
            set { _Dergf = value; }
        }
        // 材料费(定额)
        [XmlAttrib()]
        public double Declf
        {
            get { return _Declf; }
            set { _Declf = value; }
        }
        // 机械费(定额)
        [XmlAttrib()]
        public double Dejxf
        {
            get { return _Dejxf; }
            set { _Dejxf = value; }
        }
        // 人工费合计(定额)
        [XmlAttrib()]
        public double Derghj
        {
            get { return _Derghj; }
            set { _Derghj = value; }
        }
        // 材料费合计(定额)
        [XmlAttrib()]
        public double Declhj
        {
            get { return _Declhj; }
            set { _Declhj = value; }
        }
        // 机械费合计(定额)
        [XmlAttrib()]
        public double Dejxhj
        {
            get { return _Dejxhj; }
            set { _Dejxhj = value; }
        }
        // 管理费(定额)
        [XmlAttrib()]
        public double Deglf
        {
            get { return _Deglf; }
            set { _Deglf = value; }
        }
        // 管理费合计(定额)
        [XmlAttrib()]
        public double Deglfhj
        {
            get { return _Deglfhj; }
            set { _Deglfhj = value; }
        }
        // 利润(定额)
        [XmlAttrib()]
        public double Delr
        {
            get { return _Delr; }
            set { _Delr = value; }
        }
        // 利润合计(定额)
        [XmlAttrib()]
        public double Delrhj
        {
            get { return _Delrhj; }
            set { _Delrhj = value; }
        }
        // 专项费(定额)
        [XmlAttrib()]
        public double Dezhf
        {
            get { return _Dezhf; }
            set { _Dezhf = value; }
        }
        // 专项费合计(定额)
        [XmlAttrib()]
        public double Dezhfhj
        {
            get { return _Dezhfhj; }
            set { _Dezhfhj = value; }
        }
        // 措施费(定额)
        [XmlAttrib()]
        public double Decsf
        {
            get { return _Decsf; }
            set { _Decsf = value; }
        }
        // 措施费合计(定额)
        [XmlAttrib()]
        public double Decsfhj
        {
            get { return _Decsfhj; }
            set { _Decsfhj = value; }
        }
        // 安全文明施工费(定额)
        [XmlAttrib()]
        public double Deaqwmsgf
        {
            get { return _Deaqwmsgf; }
            set { _Deaqwmsgf = value; }
        }
        // 安全文明施工费合计(定额)
        [XmlAttrib()]
        public double Deaqwmsgfhj
        {
            get { return _Deaqwmsgfhj; }
            set { _Deaqwmsgfhj = value; }
        }
        // 其他措施费(定额)
        [XmlAttrib()]
        public double Deqtcsf
        {
            get { return _Deqtcsf; }
            set { _Deqtcsf = value; }
        }
        // 其他措施费合计(定额)
        [XmlAttrib()]
        public double Deqtcsfhj
        {
            get { return _Deqtcsfhj; }
            set { _Deqtcsfhj = value; }
        }
        // 规费(定额)
        [XmlAttrib()]
        public double Degf
        {
            get { return _Degf; }
            set { _Degf = value; }
        }
        // 规费合计(定额)
        [XmlAttrib()]
        public double Degfhj
        {
            get { return _Degfhj; }
            set { _Degfhj = value; }
        }
        // 系数(定额)
        [XmlAttrib()]
        public double Desj
        {
            get { return _Desj; }
            set { _Desj = value; }
        }
        // 系数合计(定额)
        [XmlAttrib()]
        public double Desjhj
        {
            get { return _Desjhj; }
            set { _Desjhj = value; }
        }
        // 工日数量(定额)
        [XmlAttrib()]
        public double Degrsl
        {
            get { return _Degrsl; }
            set { _Degrsl = value; }
        }
        // 工日数量合计(定额)
        [XmlAttrib()]
        public double Degrslhj
        {
            get { return _Degrslhj; }
            set { _Degrslhj = value; }
        }

        // 暂估材料单价
        [XmlAttrib()]
        public double Zgcldj
        {
            get { return _Zgcldj; }
            set { _Zgcldj = value; }
        }
        // 暂估材料合计
        [XmlAttrib()]
        public double Zgclhj
        {
            get { return _Zgclhj; }
            set { _Zgclhj = value; }
        }
        // 暂估小计
        [XmlAttrib()]
        public double Zgxj
        {
            get { return _Zgxj; }
            set { _Zgxj = value; }
        }
        // 直达小计
        [XmlAttrib()]
        public double Zdxj
        {
            get { return _Zdxj; }
            set { _Zdxj = value; }
        }

        // 获取时的定额标准代码
        [XmlAttrib()]
        public string Djjsbid
        {
            get { return _Djjsbid; }
            set { _Djjsbid = value; }
        }
        // 获取时的定额标准名称
        [XmlAttrib()]
        public string Djjsbname
        {
            get { return _Djjsbname; }
            set { _Djjsbname = value; }
        }
        // 费用明细
        public uZhdjjsbFyDataList Fymx
        {
            // Fymx has no XmlAttrib marker. XMLEncode writes it as a child element named Fymx, and
            // only when it has entries. The setter replaces the owned list, and Clear, XMLEncode,
            // XMLDecode, AssignFrom and both stream methods call into that list without a null
            // check.
            get { return _Fymx; }
            set { _Fymx = value; }
        }
        // 备注
        [XmlAttrib()]
        public string Bz
        {
            get { return _Bz; }
            set { _Bz = value; }
        }
        // 是否暂估
        [XmlAttrib()]
        public bool IsZy
        {
            // IsZy is only a flag. No value in the record is switched on or off by it inside this
            // class.
            get { return _IsZy; }
            set { _IsZy = value; }
        }
        // 暂估
        [XmlAttrib()]
        public string Zy
        {
            get { return _Zy; }
            set { _Zy = value; }
        }

        /// <summary>
        /// 扩φ表
        /// </summary>
        [XmlAttrib()]
        public string Klb
        {
            get { return _Klb; }
            set { _Klb = value; }
        }

        // 清单定额数据类型
        [XmlAttrib()]
        public int Qdtype
        {
            // Qdtype is an int with no named values defined here. It starts at 0, and Clear
            // returns it to 0, the same as a new record.
            get { return _Qdtype; }
            set { _Qdtype = value; }
        }
        // 清单定额状态
        [XmlAttrib()]
        public int QdStatus
        {
            get { return _QdStatus; }
            set { _QdStatus = value; }
        }

        // 费用类别
        [XmlAttrib()]
        public string Fylb
        {
            get { return _Fylb; }
            set { _Fylb = value; }
        }
        // 计算基数公式
        [XmlAttrib()]
        public string Jsjsgs
        {
            // The base formula is kept as text only. Nothing here parses or evaluates it, and Jsjs
            // holds a number that is not tied to it.
            get { return _Jsjsgs; }
            set { _Jsjsgs = value; }
        }
        // 计算基数说明
        [XmlAttrib()]
        public string Jsjssm
        {
            get { return _Jsjssm; }
            set { _Jsjssm = value; }
        }
        // 计算基数
        [XmlAttrib()]
        public double Jsjs
        {
            get { return _Jsjs; }
            set { _Jsjs = value; }
        }
        // 费率
        [XmlAttrib()]
        public double Fl
        {
            // Fl is a stored rate. Nothing in this class multiplies it by Jsjs or writes a result
            // anywhere.
            get { return _Fl; }
            set { _Fl = value; }
        }
        // 是否是否按照费率进行计算计算
        [XmlAttrib()]
        public bool CalcByFl
        {
            // CalcByFl is only stored and serialized. Choosing between calculation by rate and any
            // other method happens in whatever code reads this flag.
            get { return _CalcByFl; }
            set { _CalcByFl = value; }
        }

        // 扩展属性
        [XmlAttrib()]
        public string Ext1
        {
            get { return _Ext1; }
            set { _Ext1 = value; }
        }
        // 扩展属性
        [XmlAttrib()]
        public string Ext2
        {
            get { return _Ext2; }
            set { _Ext2 = value; }
        }
        // 扩展属性3
        [XmlAttrib()]
        public string Ext3
        {
            get { return _Ext3; }
            set { _Ext3 = value; }
        }
        // 扩展属性4
        [XmlAttrib()]
        public string Ext4
        {
            get { return _Ext4; }
            set { _Ext4 = value; }
        }
        // 扩展属性5
        [XmlAttrib()]
        public string Ext5
        {
            get { return _Ext5; }
            set { _Ext5 = value; }
        }
        // 扩展属性6
        [XmlAttrib()]
        public string Ext6
        {
            get { return _Ext6; }
            set { _Ext6 = value; }
        }
        // 扩展属性7
        [XmlAttrib()]
        public string Ext7
        {
            get { return _Ext7; }
            set { _Ext7 = value; }
        }
        // 扩展属性8
        [XmlAttrib()]
        public string Ext8
        {
            get { return _Ext8; }
            set { _Ext8 = value; }
        }
        // 扩展属性9
        [XmlAttrib()]
        public string Ext9
        {
            get { return _Ext9; }
            set { _Ext9 = value; }
        }
        // 扩展属性10
        [XmlAttrib()]
        public string Ext10
        {
            get { return _Ext10; }
            set { _Ext10 = value; }
        }
        // 扩展属性11
        [XmlAttrib()]
        public string Ext11
        {
            get { return _Ext11; }
            set { _Ext11 = value; }
        }
        // 扩展属性12
        [XmlAttrib()]
        public string Ext12
        {
            get { return _Ext12; }
            set { _Ext12 = value; }
        }
        // 扩展属性13
        [XmlAttrib()]
        public string Ext13
        {
            get { return _Ext13; }
            set { _Ext13 = value; }
        }
        // 扩展属性14
        [XmlAttrib()]
        public string Ext14
        {
            get { return _Ext14; }
            set { _Ext14 = value; }
        }
        // 扩展属性15
        [XmlAttrib()]
        public string Ext15
        {
            get { return _Ext15; }
            set { _Ext15 = value; }
        }
        // 扩展属性16
        [XmlAttrib()]
        public string Ext16
        {
            get { return _Ext16; }
            set { _Ext16 = value; }
        }
        // 扩展属性17
        [XmlAttrib()]
        public string Ext17
        {
            get { return _Ext17; }
            set { _Ext17 = value; }
        }
        // 扩展属性18
        [XmlAttrib()]
        public string Ext18
        {
            get { return _Ext18; }
            set { _Ext18 = value; }
        }
        // 扩展属性19
        [XmlAttrib()]
        public string Ext19
        {
            get { return _Ext19; }
            set { _Ext19 = value; }
        }
        // 扩展属性20
        [XmlAttrib()]
        public string Ext20
        {
            get { return _Ext20; }
            set { _Ext20 = value; }
        }

        // 扩展属性Bool
        [XmlAttrib()]
        public bool ExtB1
        {
            // Like the other four bool slots, ExtB1 is serialized as an XML attribute in every
            // case, but in binary only from version 2002.
            get { return _ExtB1; }
            set { _ExtB1 = value; }
        }
        // 扩展属性Bool
        [XmlAttrib()]
        public bool ExtB2
        {
            get { return _ExtB2; }
            set { _ExtB2 = value; }
        }
        // 扩展属性Bool
        [XmlAttrib()]
        public bool ExtB3
        {
            get { return _ExtB3; }
            set { _ExtB3 = value; }
        }
        // 扩展属性Bool
        [XmlAttrib()]
        public bool ExtB4
        {
            get { return _ExtB4; }
            set { _ExtB4 = value; }
        }
        // 扩展属性Bool
        [XmlAttrib()]
        public bool ExtB5
        {
            get { return _ExtB5; }
            set { _ExtB5 = value; }
        }

        // 费用定额单价
        [XmlAttrib()]
        public double Dedj
        {
            // Dedj and Dehj are written to binary only when Version is at least 2003, and read
            // only when LoadVersion is at least 2003. They start at 0 and Clear returns them to 0.
            get { return _Dedj; }
            set { _Dedj = value; }
        }
        // 费用定额合价
        [XmlAttrib()]
        public double Dehj
        {
            get { return _Dehj; }
            set { _Dehj = value; }
        }

        // 费用不含机械费单价
        [XmlAttrib()]
        public double Fjsdj
        {
            // Fjsdj and Fjshj form the version-2005 binary block. It is placed before the owned
            // lists, whereas the version-2004 block with Gcljsb is placed after them.
            get { return _Fjsdj; }
            set { _Fjsdj = value; }
        }
        // 费用不含机械费合价
        [XmlAttrib()]
        public double Fjshj
        {
            get { return _Fjshj; }
            set { _Fjshj = value; }
        }

        // 材料明细
        public uDeClDataList Clmx
        {
            // Clmx is an owned list. Clear empties it in place, and AssignFrom fills it from the
            // source's list instead of taking that list's reference.
            get { return _Clmx; }
            set { _Clmx = value; }
        }
        // 下级子项
        public NorDataList Childs
        {
            // Childs holds nested records of this class, so Clear, encoding, copying and the
            // stream methods all reach the sub-items through this one list. A replacement assigned
            // here should be non-null, because every one of those methods calls into it directly.
            get { return _Childs; }
            set { _Childs = value; }
        }

        // 项目特征替换配置存储
        public uDynCellDataTbl Xmtzs
        {
            // Xmtzs, Gznrs and Exts are all uDynCellDataTbl instances. They are handled like the
            // other lists: emptied in place, written as XML child elements only when non-empty,
            // and written in every binary version.
            get { return _Xmtzs; }
            set { _Xmtzs = value; }
        }
        // 工作内容替换配置存储
        public uDynCellDataTbl Gznrs
        {
            get { return _Gznrs; }
            set { _Gznrs = value; }
        }
        // 扩展区域配置存储
        public uDynCellDataTbl Exts
        {
            get { return _Exts; }
            set { _Exts = value; }
        }

        // 工程量计算书
        public uGcljsDataList Gcljsb
        {
            // Gcljsb is the only owned list whose binary write depends on the version. It is
            // present from version 2004 on and is the last item in the stream.
            get { return _Gcljsb; }
            set { _Gcljsb = value; }
        }
        // 清除数据
        public override void Clear()
        {
            // Resets the base part first, then returns each scalar to null, 0 or false. The owned
            // lists are emptied in place rather than replaced, so any list reference a caller
            // obtained from a property is still the one in use and is now empty.
            base.Clear();
            _Xh = null;
            _Deh = null;
            _Xmmc = null;
            _Dw = null;
            _Dj = 0;
            _Rgf = 0;
            _Jxf = 0;
            _Clf = 0;
            _Xmtz = null;
            _Gznr = null;
            _Desm = null;
            _Gcl = 0;
            _Gcljss = null;
            _Hj = 0;
            _Rghj = 0;
            _Jxhj = 0;
            _Clhj = 0;
            _Zcf = 0;
            _Zchj = 0;
            _Sbf = 0;
            _Sbhj = 0;
            _Zcsbf = 0;
            _Zcsbhj = 0;

            _Rgjcdj = 0;
            _Rgjchj = 0;
            _Cljcdj = 0;
            _Cljchj = 0;
            _Jxjcdj = 0;
            _Jxjchj = 0;
            _Zcjcdj = 0;
            _Zcjchj = 0;
            _Sbjcdj = 0;
            _Sbjchj = 0;

            _Jgdj = 0;
            _Jghj = 0;
            _Wjjdj = 0;
            _Wjjhj = 0;
            _Hssm = null;

            _Rgtzxs = 0;
            _Rgtzdj = 0;
            _Rgtzhj = 0;
            _Jxtzxs = 0;
            _Jxtzdj = 0;
            _Jxtzhj = 0;

            _Glfl = 0;
            _Glf = 0;
            _Glfhj = 0;
            _Lrfl = 0;
            _Lr = 0;
            _Lrhj = 0;
            _Zhf = 0;
            _Zhfhj = 0;
            _Fxfl = 0;
            _Fxf = 0;
            _Fxfhj = 0;
            _Csfl = 0;
            _Csf = 0;
            _Csfhj = 0;
            _Aqwmsgfl = 0;
            _Aqwmsgf = 0;
            _Aqwmsgfhj = 0;
            _Qtcsfl = 0;
            _Qtcsf = 0;
            _Qtcsfhj = 0;
            _Gffl = 0;
            _Gf = 0;
            _Gfhj = 0;
            _Sjfl = 0;
            _Sj = 0;
            _Sjhj = 0;

            _Grsl = 0;
            _Grslhj = 0;

            _Dergf = 0;
            _Declf = 0;
            _Dejxf = 0;
            _Derghj = 0;
            _Declhj = 0;
            _Dejxhj = 0;
            _Deglf = 0;
            _Deglfhj = 0;
            _Delr = 0;
            _Delrhj = 0;
            _Dezhf = 0;
            _Dezhfhj = 0;
            _Decsf = 0;
            _Decsfhj = 0;
            _Deaqwmsgf = 0;
            _Deaqwmsgfhj = 0;
            _Deqtcsf = 0;
            _Deqtcsfhj = 0;
            _Degf = 0;
            _Degfhj = 0;
            _Desj = 0;
            _Desjhj = 0;
            _Degrsl = 0;
            _Degrslhj = 0;

            _Zgcldj = 0;
            _Zgclhj = 0;
            _Zgxj = 0;
            _Zdxj = 0;

            _Djjsbid = null;
            _Djjsbname = null;
            // _Fymx is emptied here among the scalars, in field order, while the other lists are
            // emptied at the end. Clear never reads one field to reset another, so this order has
            // no effect.
            _Fymx.Clear();
            _Bz = null;
            _IsZy = false;
            _Zy = null;
            _Klb = null;

            // Both ints go back to 0, which matches their field initializers, so a cleared record
            // and a new one agree here.
            _Qdtype = 0;
            _QdStatus = 0;

            _Fylb = null;
            _Jsjsgs = null;
            _Jsjssm = null;
            _Jsjs = 0;
            _Fl = 0;
            _CalcByFl = false;

            _Ext1 = null;
            _Ext2 = null;
            _Ext3 = null;
            _Ext4 = null;
            _Ext5 = null;
            _Ext6 = null;
            _Ext7 = null;
            _Ext8 = null;
            _Ext9 = null;
            _Ext10 = null;
            _Ext11 = null;
            _Ext12 = null;
            _Ext13 = null;
            _Ext14 = null;
            _Ext15 = null;
            _Ext16 = null;
            _Ext17 = null;
            _Ext18 = null;
            _Ext19 = null;
            _Ext20 = null;
            _ExtB1 = false;
            _ExtB2 = false;
            _ExtB3 = false;
            _ExtB4 = false;
            _ExtB5 = false;

            // The four fee-factor values are set to 0, the same as their initializers.
            _Dedj = 0;
            _Dehj = 0;

            _Fjsdj = 0;
            _Fjshj = 0;

            // Emptying _Childs detaches every nested record from this one. The records themselves
            // are not cleared by this call.
            _Clmx.Clear();
            _Childs.Clear();
            _Xmtzs.Clear();
            _Gznrs.Clear();
            _Exts.Clear();
            _Gcljsb.Clear();
        }
        // 对象编码过程
        public override void XMLEncode(XmlNode node)
        {
            // Base attributes go first, then each scalar as an attribute named exactly like its
            // property. XMLDecode looks the values up by those same strings, so a renamed
            // attribute string would make saved files stop loading that value. Unlike the binary
            // format, XML writing has no version gates.
            base.XMLEncode(node);

            WriteXmlAttrValue(node, "Xh", _Xh);
            WriteXmlAttrValue(node, "Deh", _Deh);
            WriteXmlAttrValue(node, "Xmmc", _Xmmc);
            WriteXmlAttrValue(node, "Dw", _Dw);
            // Doubles, ints and bools are passed as their own types, so the matching
            // WriteXmlAttrValue overload decides how each is formatted.
            WriteXmlAttrValue(node, "Dj", _Dj);
            WriteXmlAttrValue(node, "Rgf", _Rgf);
            WriteXmlAttrValue(node, "Jxf", _Jxf);
            WriteXmlAttrValue(node, "Clf", _Clf);
            WriteXmlAttrValue(node, "Xmtz", _Xmtz);
            WriteXmlAttrValue(node, "Gznr", _Gznr);
            WriteXmlAttrValue(node, "Desm", _Desm);
            WriteXmlAttrValue(node, "Gcl", _Gcl);
            WriteXmlAttrValue(node, "Gcljss", _Gcljss);
            WriteXmlAttrValue(node, "Hj", _Hj);
            WriteXmlAttrValue(node, "Rghj", _Rghj);
            WriteXmlAttrValue(node, "Jxhj", _Jxhj);
            WriteXmlAttrValue(node, "Clhj", _Clhj);
            WriteXmlAttrValue(node, "Zcf", _Zcf);
            WriteXmlAttrValue(node, "Zchj", _Zchj);
            WriteXmlAttrValue(node, "Sbf", _Sbf);
            WriteXmlAttrValue(node, "Sbhj", _Sbhj);
            WriteXmlAttrValue(node, "Zcsbf", _Zcsbf);
            WriteXmlAttrValue(node, "Zcsbhj", _Zcsbhj);

            WriteXmlAttrValue(node, "Rgjcdj", _Rgjcdj);
            WriteXmlAttrValue(node, "Rgjchj", _Rgjchj);
            WriteXmlAttrValue(node, "Cljcdj", _Cljcdj);
            WriteXmlAttrValue(node, "Cljchj", _Cljchj);
            WriteXmlAttrValue(node, "Jxjcdj", _Jxjcdj);
            WriteXmlAttrValue(node, "Jxjchj", _Jxjchj);
            WriteXmlAttrValue(node, "Zcjcdj", _Zcjcdj);
            WriteXmlAttrValue(node, "Zcjchj", _Zcjchj);
            WriteXmlAttrValue(node, "Sbjcdj", _Sbjcdj);
            WriteXmlAttrValue(node, "Sbjchj", _Sbjchj);

            WriteXmlAttrValue(node, "Jgdj", _Jgdj);
            WriteXmlAttrValue(node, "Jghj", _Jghj);
            WriteXmlAttrValue(node, "Wjjdj", _Wjjdj);
            WriteXmlAttrValue(node, "Wjjhj", _Wjjhj);
            WriteXmlAttrValue(node, "Hssm", _Hssm);

            WriteXmlAttrValue(node, "Rgtzxs", _Rgtzxs);
            WriteXmlAttrValue(node, "Rgtzdj", _Rgtzdj);
            WriteXmlAttrValue(node, "Rgtzhj", _Rgtzhj);
            WriteXmlAttrValue(node, "Jxtzxs", _Jxtzxs);
            WriteXmlAttrValue(node, "Jxtzdj", _Jxtzdj);
            WriteXmlAttrValue(node, "Jxtzhj", _Jxtzhj);

            WriteXmlAttrValue(node, "Glfl", _Glfl);
            WriteXmlAttrValue(node, "Glf", _Glf);
            WriteXmlAttrValue(node, "Glfhj", _Glfhj);
            WriteXmlAttrValue(node, "Lrfl", _Lrfl);
            WriteXmlAttrValue(node, "Lr", _Lr);
            WriteXmlAttrValue(node, "Lrhj", _Lrhj);
            WriteXmlAttrValue(node, "Zhf", _Zhf);
            WriteXmlAttrValue(node, "Zhfhj", _Zhfhj);
            WriteXmlAttrValue(node, "Fxfl", _Fxfl);
            WriteXmlAttrValue(node, "Fxf", _Fxf);
            WriteXmlAttrValue(node, "Fxfhj", _Fxfhj);
            WriteXmlAttrValue(node, "Csfl", _Csfl);
            WriteXmlAttrValue(node, "Csf", _Csf);
            WriteXmlAttrValue(node, "Csfhj", _Csfhj);
            WriteXmlAttrValue(node, "Aqwmsgfl", _Aqwmsgfl);
            WriteXmlAttrValue(node, "Aqwmsgf", _Aqwmsgf);
            WriteXmlAttrValue(node, "Aqwmsgfhj", _Aqwmsgfhj);
            WriteXmlAttrValue(node, "Qtcsfl", _Qtcsfl);
            WriteXmlAttrValue(node, "Qtcsf", _Qtcsf);
            WriteXmlAttrValue(node, "Qtcsfhj", _Qtcsfhj);
            WriteXmlAttrValue(node, "Gffl", _Gffl);
            WriteXmlAttrValue(node, "Gf", _Gf);
            WriteXmlAttrValue(node, "Gfhj", _Gfhj);
            WriteXmlAttrValue(node, "Sjfl", _Sjfl);
            WriteXmlAttrValue(node, "Sj", _Sj);
            WriteXmlAttrValue(node, "Sjhj", _Sjhj);

            WriteXmlAttrValue(node, "Grsl", _Grsl);
            WriteXmlAttrValue(node, "Grslhj", _Grslhj);

            WriteXmlAttrValue(node, "Dergf", _Dergf);
            WriteXmlAttrValue(node, "Declf", _Declf);
            WriteXmlAttrValue(node, "Dejxf", _Dejxf);
            WriteXmlAttrValue(node, "Derghj", _Derghj);
            WriteXmlAttrValue(node, "Declhj", _Declhj);
            WriteXmlAttrValue(node, "Dejxhj", _Dejxhj);
            WriteXmlAttrValue(node, "Deglf", _Deglf);
            WriteXmlAttrValue(node, "Deglfhj", _Deglfhj);
            WriteXmlAttrValue(node, "Delr", _Delr);
            WriteXmlAttrValue(node, "Delrhj", _Delrhj);
            WriteXmlAttrValue(node, "Dezhf", _Dezhf);
            WriteXmlAttrValue(node, "Dezhfhj", _Dezhfhj);
            WriteXmlAttrValue(node, "Decsf", _Decsf);
            WriteXmlAttrValue(node, "Decsfhj", _Decsfhj);
            WriteXmlAttrValue(node, "Deaqwmsgf", _Deaqwmsgf);
            WriteXmlAttrValue(node, "Deaqwmsgfhj", _Deaqwmsgfhj);
            WriteXmlAttrValue(node, "Deqtcsf", _Deqtcsf);
            WriteXmlAttrValue(node, "Deqtcsfhj", _Deqtcsfhj);
            WriteXmlAttrValue(node, "Degf", _Degf);
            WriteXmlAttrValue(node, "Degfhj", _Degfhj);
            WriteXmlAttrValue(node, "Desj", _Desj);
            WriteXmlAttrValue(node, "Desjhj", _Desjhj);
            WriteXmlAttrValue(node, "Degrsl", _Degrsl);
            WriteXmlAttrValue(node, "Degrslhj", _Degrslhj);

            WriteXmlAttrValue(node, "Zgcldj", _Zgcldj);
            WriteXmlAttrValue(node, "Zgclhj", _Zgclhj);
            WriteXmlAttrValue(node, "Zgxj", _Zgxj);
            WriteXmlAttrValue(node, "Zdxj", _Zdxj);

            WriteXmlAttrValue(node, "Djjsbid", _Djjsbid);
            WriteXmlAttrValue(node, "Djjsbname", _Djjsbname);
            // Fymx becomes a child element only when it has at least one entry, so an empty list
            // writes nothing at all to the node.
            if (_Fymx.Count > 0)
                DataPacket.WriteXMLValue(node, "Fymx", _Fymx);
            WriteXmlAttrValue(node, "Bz", _Bz);
            WriteXmlAttrValue(node, "IsZy", _IsZy);
            WriteXmlAttrValue(node, "Zy", _Zy);
            // Klb, the two int status fields and the rate-calculation fields are written as plain
            // attributes, with no ordering needed because XML reads them by name.
            WriteXmlAttrValue(node, "Klb", _Klb);

            WriteXmlAttrValue(node, "Qdtype", _Qdtype);
            WriteXmlAttrValue(node, "QdStatus", _QdStatus);

            WriteXmlAttrValue(node, "Fylb", _Fylb);
            WriteXmlAttrValue(node, "Jsjsgs", _Jsjsgs);
            WriteXmlAttrValue(node, "Jsjssm", _Jsjssm);
            WriteXmlAttrValue(node, "Jsjs", _Jsjs);
            WriteXmlAttrValue(node, "Fl", _Fl);
            WriteXmlAttrValue(node, "CalcByFl", _CalcByFl);

            WriteXmlAttrValue(node, "Ext1", _Ext1);
            WriteXmlAttrValue(node, "Ext2", _Ext2);
            WriteXmlAttrValue(node, "Ext3", _Ext3);
            WriteXmlAttrValue(node, "Ext4", _Ext4);
            WriteXmlAttrValue(node, "Ext5", _Ext5);
            WriteXmlAttrValue(node, "Ext6", _Ext6);
            WriteXmlAttrValue(node, "Ext7", _Ext7);
            WriteXmlAttrValue(node, "Ext8", _Ext8);
            WriteXmlAttrValue(node, "Ext9", _Ext9);
            WriteXmlAttrValue(node, "Ext10", _Ext10);
            WriteXmlAttrValue(node, "Ext11", _Ext11);
            WriteXmlAttrValue(node, "Ext12", _Ext12);
            WriteXmlAttrValue(node, "Ext13", _Ext13);
            WriteXmlAttrValue(node, "Ext14", _Ext14);
            WriteXmlAttrValue(node, "Ext15", _Ext15);
            WriteXmlAttrValue(node, "Ext16", _Ext16);
            WriteXmlAttrValue(node, "Ext17", _Ext17);
            WriteXmlAttrValue(node, "Ext18", _Ext18);
            WriteXmlAttrValue(node, "Ext19", _Ext19);
            WriteXmlAttrValue(node, "Ext20", _Ext20);

            // The bool extension slots are always written as attributes here, even though the
            // binary writer gates them at version 2002.
            WriteXmlAttrValue(node, "ExtB1", _ExtB1);
            WriteXmlAttrValue(node, "ExtB2", _ExtB2);
            WriteXmlAttrValue(node, "ExtB3", _ExtB3);
            WriteXmlAttrValue(node, "ExtB4", _ExtB4);
            WriteXmlAttrValue(node, "ExtB5", _ExtB5);

            WriteXmlAttrValue(node, "Dedj", _Dedj);
            WriteXmlAttrValue(node, "Dehj", _Dehj);

            WriteXmlAttrValue(node, "Fjsdj", _Fjsdj);
            WriteXmlAttrValue(node, "Fjshj", _Fjshj);

            // The remaining six lists follow the same rule: each is written as a child element
            // only when non-empty. Because Childs holds records of this class, a parent with
            // sub-items carries them inside its own node.
            if (_Clmx.Count > 0)
                DataPacket.WriteXMLValue(node, "Clmx", _Clmx);
            if (_Childs.Count > 0)
                DataPacket.WriteXMLValue(node, "Childs", _Childs);
            if (_Xmtzs.Count > 0)
                DataPacket.WriteXMLValue(node, "Xmtzs", _Xmtzs);
            if (_Gznrs.Count > 0)
                DataPacket.WriteXMLValue(node, "Gznrs", _Gznrs);
            if (_Exts.Count > 0)
                DataPacket.WriteXMLValue(node, "Exts", _Exts);
            if (_Gcljsb.Count > 0)
                DataPacket.WriteXMLValue(node, "Gcljsb", _Gcljsb);
        }
        // 对象解码过程
        public override void XMLDecode(XmlNode node)
        {
            // Reads values back by the same names XMLEncode uses, so the order of reads does not
            // have to match the order of writes. The method does not call Clear first.
            base.XMLDecode(node);

            ReadXmlAttrValue(node, "Xh", ref _Xh);
            ReadXmlAttrValue(node, "Deh", ref _Deh);
            ReadXmlAttrValue(node, "Xmmc", ref _Xmmc);
            ReadXmlAttrValue(node, "Dw", ref _Dw);
            ReadXmlAttrValue(node, "Dj", ref _Dj);
            ReadXmlAttrValue(node, "Rgf", ref _Rgf);
            ReadXmlAttrValue(node, "Jxf", ref _Jxf);
            ReadXmlAttrValue(node, "Clf", ref _Clf);
            ReadXmlAttrValue(node, "Xmtz", ref _Xmtz);
            ReadXmlAttrValue(node, "Gznr", ref _Gznr);
            // Each ReadXmlAttrValue call here takes its field by ref, so the read value goes
            // straight into the field without passing through the property setters.
            ReadXmlAttrValue(node, "Desm", ref _Desm);
            ReadXmlAttrValue(node, "Gcl", ref _Gcl);
            ReadXmlAttrValue(node, "Gcljss", ref _Gcljss);
            ReadXmlAttrValue(node, "Hj", ref _Hj);
            ReadXmlAttrValue(node, "Rghj", ref _Rghj);
            ReadXmlAttrValue(node, "Jxhj", ref _Jxhj);
            ReadXmlAttrValue(node, "Clhj", ref _Clhj);
            ReadXmlAttrValue(node, "Zcf", ref _Zcf);
            ReadXmlAttrValue(node, "Zchj", ref _Zchj);
            ReadXmlAttrValue(node, "Sbf", ref _Sbf);
            ReadXmlAttrValue(node, "Sbhj", ref _Sbhj);
            ReadXmlAttrValue(node, "Zcsbf", ref _Zcsbf);
            ReadXmlAttrValue(node, "Zcsbhj", ref _Zcsbhj);

            ReadXmlAttrValue(node, "Rgjcdj", ref _Rgjcdj);
            ReadXmlAttrValue(node, "Rgjchj", ref _Rgjchj);
            ReadXmlAttrValue(node, "Cljcdj", ref _Cljcdj);
            ReadXmlAttrValue(node, "Cljchj", ref _Cljchj);
            ReadXmlAttrValue(node, "Jxjcdj", ref _Jxjcdj);
            ReadXmlAttrValue(node, "Jxjchj", ref _Jxjchj);
            ReadXmlAttrValue(node, "Zcjcdj", ref _Zcjcdj);
            ReadXmlAttrValue(node, "Zcjchj", ref _Zcjchj);
            ReadXmlAttrValue(node, "Sbjcdj", ref _Sbjcdj);
            ReadXmlAttrValue(node, "Sbjchj", ref _Sbjchj);

            ReadXmlAttrValue(node, "Jgdj", ref _Jgdj);
            ReadXmlAttrValue(node, "Jghj", ref _Jghj);
            ReadXmlAttrValue(node, "Wjjdj", ref _Wjjdj);
            ReadXmlAttrValue(node, "Wjjhj", ref _Wjjhj);
            ReadXmlAttrValue(node, "Hssm", ref _Hssm);

            ReadXmlAttrValue(node, "Rgtzxs", ref _Rgtzxs);
            ReadXmlAttrValue(node, "Rgtzdj", ref _Rgtzdj);
            ReadXmlAttrValue(node, "Rgtzhj", ref _Rgtzhj);
            ReadXmlAttrValue(node, "Jxtzxs", ref _Jxtzxs);
            ReadXmlAttrValue(node, "Jxtzdj", ref _Jxtzdj);
            ReadXmlAttrValue(node, "Jxtzhj", ref _Jxtzhj);

            ReadXmlAttrValue(node, "Glfl", ref _Glfl);
            ReadXmlAttrValue(node, "Glf", ref _Glf);
            ReadXmlAttrValue(node, "Glfhj", ref _Glfhj);
            ReadXmlAttrValue(node, "Lrfl", ref _Lrfl);
            ReadXmlAttrValue(node, "Lr", ref _Lr);
            ReadXmlAttrValue(node, "Lrhj", ref _Lrhj);
            ReadXmlAttrValue(node, "Zhf", ref _Zhf);
            ReadXmlAttrValue(node, "Zhfhj", ref _Zhfhj);
            ReadXmlAttrValue(node, "Fxfl", ref _Fxfl);
            ReadXmlAttrValue(node, "Fxf", ref _Fxf);
            ReadXmlAttrValue(node, "Fxfhj", ref _Fxfhj);
            ReadXmlAttrValue(node, "Csfl", ref _Csfl);
            ReadXmlAttrValue(node, "Csf", ref _Csf);
            ReadXmlAttrValue(node, "Csfhj", ref _Csfhj);
            ReadXmlAttrValue(node, "Aqwmsgfl", ref _Aqwmsgfl);
            ReadXmlAttrValue(node, "Aqwmsgf", ref _Aqwmsgf);
            ReadXmlAttrValue(node, "Aqwmsgfhj", ref _Aqwmsgfhj);
            ReadXmlAttrValue(node, "Qtcsfl", ref _Qtcsfl);
            ReadXmlAttrValue(node, "Qtcsf", ref _Qtcsf);
            ReadXmlAttrValue(node, "Qtcsfhj", ref _Qtcsfhj);
            ReadXmlAttrValue(node, "Gffl", ref _Gffl);
            ReadXmlAttrValue(node, "Gf", ref _Gf);
            ReadXmlAttrValue(node, "Gfhj", ref _Gfhj);
            ReadXmlAttrValue(node, "Sjfl", ref _Sjfl);
            ReadXmlAttrValue(node, "Sj", ref _Sj);
            ReadXmlAttrValue(node, "Sjhj", ref _Sjhj);

            ReadXmlAttrValue(node, "Grsl", ref _Grsl);
            ReadXmlAttrValue(node, "Grslhj", ref _Grslhj);

            ReadXmlAttrValue(node, "Dergf", ref _Dergf);
            ReadXmlAttrValue(node, "Declf", ref _Declf);
            ReadXmlAttrValue(node, "Dejxf", ref _Dejxf);
            ReadXmlAttrValue(node, "Derghj", ref _Derghj);
            ReadXmlAttrValue(node, "Declhj", ref _Declhj);
            ReadXmlAttrValue(node, "Dejxhj", ref _Dejxhj);
            ReadXmlAttrValue(node, "Deglf", ref _Deglf);
            ReadXmlAttrValue(node, "Deglfhj", ref _Deglfhj);
            ReadXmlAttrValue(node, "Delr", ref _Delr);
            ReadXmlAttrValue(node, "Delrhj", ref _Delrhj);
            ReadXmlAttrValue(node, "Dezhf", ref _Dezhf);
            ReadXmlAttrValue(node, "Dezhfhj", ref _Dezhfhj);
            ReadXmlAttrValue(node, "Decsf", ref _Decsf);
            ReadXmlAttrValue(node, "Decsfhj", ref _Decsfhj);
            ReadXmlAttrValue(node, "Deaqwmsgf", ref _Deaqwmsgf);
            ReadXmlAttrValue(node, "Deaqwmsgfhj", ref _Deaqwmsgfhj);
            ReadXmlAttrValue(node, "Deqtcsf", ref _Deqtcsf);
            ReadXmlAttrValue(node, "Deqtcsfhj", ref _Deqtcsfhj);
            ReadXmlAttrValue(node, "Degf", ref _Degf);
            ReadXmlAttrValue(node, "Degfhj", ref _Degfhj);
            ReadXmlAttrValue(node, "Desj", ref _Desj);
            ReadXmlAttrValue(node, "Desjhj", ref _Desjhj);
            ReadXmlAttrValue(node, "Degrsl", ref _Degrsl);
            ReadXmlAttrValue(node, "Degrslhj", ref _Degrslhj);

            ReadXmlAttrValue(node, "Zgcldj", ref _Zgcldj);
            ReadXmlAttrValue(node, "Zgclhj", ref _Zgclhj);
            ReadXmlAttrValue(node, "Zgxj", ref _Zgxj);
            ReadXmlAttrValue(node, "Zdxj", ref _Zdxj);

            ReadXmlAttrValue(node, "Djjsbid", ref _Djjsbid);
            ReadXmlAttrValue(node, "Djjsbname", ref _Djjsbname);
            // The fee list is read into the existing instance instead of being replaced, so a list
            // reference already held through Fymx stays the live one.
            DataPacket.ReadXMLValue(node, "Fymx", _Fymx);
            ReadXmlAttrValue(node, "Bz", ref _Bz);
            ReadXmlAttrValue(node, "IsZy", ref _IsZy);
            ReadXmlAttrValue(node, "Zy", ref _Zy);
            ReadXmlAttrValue(node, "Klb", ref _Klb);

            ReadXmlAttrValue(node, "Qdtype", ref _Qdtype);
            ReadXmlAttrValue(node, "QdStatus", ref _QdStatus);

            ReadXmlAttrValue(node, "Fylb", ref _Fylb);
            ReadXmlAttrValue(node, "Jsjsgs", ref _Jsjsgs);
            ReadXmlAttrValue(node, "Jsjssm", ref _Jsjssm);
            ReadXmlAttrValue(node, "Jsjs", ref _Jsjs);
            ReadXmlAttrValue(node, "Fl", ref _Fl);
            // The rate flag and the rate are read as separate attributes, and no check is made
            // that they are consistent with each other or with Jsjs.
            ReadXmlAttrValue(node, "CalcByFl", ref _CalcByFl);

            ReadXmlAttrValue(node, "Ext1", ref _Ext1);
            ReadXmlAttrValue(node, "Ext2", ref _Ext2);
            ReadXmlAttrValue(node, "Ext3", ref _Ext3);
            ReadXmlAttrValue(node, "Ext4", ref _Ext4);
            ReadXmlAttrValue(node, "Ext5", ref _Ext5);
            ReadXmlAttrValue(node, "Ext6", ref _Ext6);
            ReadXmlAttrValue(node, "Ext7", ref _Ext7);
            ReadXmlAttrValue(node, "Ext8", ref _Ext8);
            ReadXmlAttrValue(node, "Ext9", ref _Ext9);
            ReadXmlAttrValue(node, "Ext10", ref _Ext10);
            ReadXmlAttrValue(node, "Ext11", ref _Ext11);
            ReadXmlAttrValue(node, "Ext12", ref _Ext12);
            ReadXmlAttrValue(node, "Ext13", ref _Ext13);
            ReadXmlAttrValue(node, "Ext14", ref _Ext14);
            ReadXmlAttrValue(node, "Ext15", ref _Ext15);
            ReadXmlAttrValue(node, "Ext16", ref _Ext16);
            ReadXmlAttrValue(node, "Ext17", ref _Ext17);
            ReadXmlAttrValue(node, "Ext18", ref _Ext18);
            ReadXmlAttrValue(node, "Ext19", ref _Ext19);
            ReadXmlAttrValue(node, "Ext20", ref _Ext20);

            // The bool slots are read by name like every other attribute, with no version test,
            // unlike the binary loader.
            ReadXmlAttrValue(node, "ExtB1", ref _ExtB1);
            ReadXmlAttrValue(node, "ExtB2", ref _ExtB2);
            ReadXmlAttrValue(node, "ExtB3", ref _ExtB3);
            ReadXmlAttrValue(node, "ExtB4", ref _ExtB4);
            ReadXmlAttrValue(node, "ExtB5", ref _ExtB5);

            ReadXmlAttrValue(node, "Dedj", ref _Dedj);
            ReadXmlAttrValue(node, "Dehj", ref _Dehj);

            ReadXmlAttrValue(node, "Fjsdj", ref _Fjsdj);
            ReadXmlAttrValue(node, "Fjshj", ref _Fjshj);

            // All six lists are passed to ReadXMLValue unconditionally, including any that
            // XMLEncode skipped because they were empty.
            DataPacket.ReadXMLValue(node, "Clmx", _Clmx);
            DataPacket.ReadXMLValue(node, "Childs", _Childs);
            DataPacket.ReadXMLValue(node, "Xmtzs", _Xmtzs);
            DataPacket.ReadXMLValue(node, "Gznrs", _Gznrs);
            DataPacket.ReadXMLValue(node, "Exts", _Exts);
            DataPacket.ReadXMLValue(node, "Gcljsb", _Gcljsb);
        }
        // 从源进行对象拷贝
        public override void AssignFrom(DataPacket sou)
        {
            // The base part is copied first, even when sou is not a uQdDeData. In that case the
            // as-cast gives null and every field declared in this class keeps its current value.
            base.AssignFrom(sou);
            uQdDeData v_Sou = sou as uQdDeData;
            if (v_Sou != null)
            {
                // Scalars are copied by value, and strings share the same immutable instances, so
                // later changes to the source's scalar fields do not reach this record.
                _Xh = v_Sou._Xh;
                _Deh = v_Sou._Deh;
                _Xmmc = v_Sou._Xmmc;
                _Dw = v_Sou._Dw;
                _Dj = v_Sou._Dj;
                _Rgf = v_Sou._Rgf;
                _Jxf = v_Sou._Jxf;
                _Clf = v_Sou._Clf;
                _Xmtz = v_Sou._Xmtz;
                _Gznr = v_Sou._Gznr;
                _Desm = v_Sou._Desm;
                _Gcl = v_Sou._Gcl;
                _Gcljss = v_Sou._Gcljss;
                _Hj = v_Sou._Hj;
                _Rghj = v_Sou._Rghj;
                _Jxhj = v_Sou._Jxhj;
                _Clhj = v_Sou._Clhj;
                _Zcf = v_Sou._Zcf;
                _Zchj = v_Sou._Zchj;
                _Sbf = v_Sou._Sbf;
                _Sbhj = v_Sou._Sbhj;
                _Zcsbf = v_Sou._Zcsbf;
                _Zcsbhj = v_Sou._Zcsbhj;

                _Rgjcdj = v_Sou._Rgjcdj;
                _Rgjchj = v_Sou._Rgjchj;
                _Cljcdj = v_Sou._Cljcdj;
                _Cljchj = v_Sou._Cljchj;
                _Jxjcdj = v_Sou._Jxjcdj;
                _Jxjchj = v_Sou._Jxjchj;
                _Zcjcdj = v_Sou._Zcjcdj;
                _Zcjchj = v_Sou._Zcjchj;
                _Sbjcdj = v_Sou._Sbjcdj;
                _Sbjchj = v_Sou._Sbjchj;

                _Jgdj = v_Sou._Jgdj;
                _Jghj = v_Sou._Jghj;
                _Wjjdj = v_Sou._Wjjdj;
                _Wjjhj = v_Sou._Wjjhj;
                _Hssm = v_Sou._Hssm;

                _Rgtzxs = v_Sou._Rgtzxs;
                _Rgtzdj = v_Sou._Rgtzdj;
                _Rgtzhj = v_Sou._Rgtzhj;
                _Jxtzxs = v_Sou._Jxtzxs;
                _Jxtzdj = v_Sou._Jxtzdj;
                _Jxtzhj = v_Sou._Jxtzhj;

                _Glfl = v_Sou._Glfl;
                _Glf = v_Sou._Glf;
                _Glfhj = v_Sou._Glfhj;
                _Lrfl = v_Sou._Lrfl;
                _Lr = v_Sou._Lr;
                _Lrhj = v_Sou._Lrhj;
                _Zhf = v_Sou._Zhf;
                _Zhfhj = v_Sou._Zhfhj;
                _Fxfl = v_Sou._Fxfl;
                _Fxf = v_Sou._Fxf;
                _Fxfhj = v_Sou._Fxfhj;
                _Csfl = v_Sou._Csfl;
                _Csf = v_Sou._Csf;
                _Csfhj = v_Sou._Csfhj;
                _Aqwmsgfl = v_Sou._Aqwmsgfl;
                _Aqwmsgf = v_Sou._Aqwmsgf;
                _Aqwmsgfhj = v_Sou._Aqwmsgfhj;
                _Qtcsfl = v_Sou._Qtcsfl;
                _Qtcsf = v_Sou._Qtcsf;
                _Qtcsfhj = v_Sou._Qtcsfhj;
                _Gffl = v_Sou._Gffl;
                _Gf = v_Sou._Gf;
                _Gfhj = v_Sou._Gfhj;
                _Sjfl = v_Sou._Sjfl;
                _Sj = v_Sou._Sj;
                _Sjhj = v_Sou._Sjhj;

                _Grsl = v_Sou._Grsl;
                _Grslhj = v_Sou._Grslhj;

                _Dergf = v_Sou._Dergf;
                _Declf = v_Sou._Declf;
                _Dejxf = v_Sou._Dejxf;
                _Derghj = v_Sou._Derghj;
                _Declhj = v_Sou._Declhj;
                _Dejxhj = v_Sou._Dejxhj;
                _Deglf = v_Sou._Deglf;
                _Deglfhj = v_Sou._Deglfhj;
                _Delr = v_Sou._Delr;
                _Delrhj = v_Sou._Delrhj;
                _Dezhf = v_Sou._Dezhf;
                _Dezhfhj = v_Sou._Dezhfhj;
                _Decsf = v_Sou._Decsf;
                _Decsfhj = v_Sou._Decsfhj;
                _Deaqwmsgf = v_Sou._Deaqwmsgf;
                _Deaqwmsgfhj = v_Sou._Deaqwmsgfhj;
                _Deqtcsf = v_Sou._Deqtcsf;
                _Deqtcsfhj = v_Sou._Deqtcsfhj;
                _Degf = v_Sou._Degf;
                _Degfhj = v_Sou._Degfhj;
                _Desj = v_Sou._Desj;
                _Desjhj = v_Sou._Desjhj;
                _Degrsl = v_Sou._Degrsl;
                _Degrslhj = v_Sou._Degrslhj;

                _Zgcldj = v_Sou._Zgcldj;
                _Zgclhj = v_Sou._Zgclhj;
                _Zgxj = v_Sou._Zgxj;
                _Zdxj = v_Sou._Zdxj;

                _Djjsbid = v_Sou._Djjsbid;
                _Djjsbname = v_Sou._Djjsbname;
                // The fee list is filled through its own AssignFrom on this record's existing
                // instance, not by taking the source's reference. The two records therefore never
                // hold the same list object, and how deeply the entries are copied is left to that
                // list's AssignFrom.
                _Fymx.AssignFrom(v_Sou._Fymx);
                _Bz = v_Sou._Bz;
                _IsZy = v_Sou._IsZy;
                _Zy = v_Sou._Zy;
                _Klb = v_Sou._Klb;

                _Qdtype = v_Sou._Qdtype;
                _QdStatus = v_Sou._QdStatus;

                _Fylb = v_Sou._Fylb;
                _Jsjsgs = v_Sou._Jsjsgs;
                _Jsjssm = v_Sou._Jsjssm;
                _Jsjs = v_Sou._Jsjs;
                _Fl = v_Sou._Fl;
                // The rate-calculation fields and the extension slots below are copied in field
                // order; the order has no effect on the result, because no assignment reads a
                // field already overwritten.
                _CalcByFl = v_Sou._CalcByFl;

                _Ext1 = v_Sou._Ext1;
                _Ext2 = v_Sou._Ext2;
                _Ext3 = v_Sou._Ext3;
                _Ext4 = v_Sou._Ext4;
                _Ext5 = v_Sou._Ext5;
                _Ext6 = v_Sou._Ext6;
                _Ext7 = v_Sou._Ext7;
                _Ext8 = v_Sou._Ext8;
                _Ext9 = v_Sou._Ext9;
                _Ext10 = v_Sou._Ext10;
                _Ext11 = v_Sou._Ext11;
                _Ext12 = v_Sou._Ext12;
                _Ext13 = v_Sou._Ext13;
                _Ext14 = v_Sou._Ext14;
                _Ext15 = v_Sou._Ext15;
                _Ext16 = v_Sou._Ext16;
                _Ext17 = v_Sou._Ext17;
                _Ext18 = v_Sou._Ext18;
                _Ext19 = v_Sou._Ext19;
                _Ext20 = v_Sou._Ext20;
                _ExtB1 = v_Sou._ExtB1;
                _ExtB2 = v_Sou._ExtB2;
                _ExtB3 = v_Sou._ExtB3;
                _ExtB4 = v_Sou._ExtB4;
                _ExtB5 = v_Sou._ExtB5;

                // _Dedj is read through the source's Dedj property, whose getter returns the same
                // field, so it gets the same value as a direct field read.
                _Dedj = v_Sou.Dedj;
                _Dehj = v_Sou._Dehj;

                _Fjsdj = v_Sou._Fjsdj;
                _Fjshj = v_Sou._Fjshj;

                // The six remaining lists are filled in place the same way as Fymx. For Childs
                // this brings the source's nested records into this record's own child list.
                _Clmx.AssignFrom(v_Sou._Clmx);
                _Childs.AssignFrom(v_Sou._Childs);
                _Xmtzs.AssignFrom(v_Sou._Xmtzs);
                _Gznrs.AssignFrom(v_Sou._Gznrs);
                _Exts.AssignFrom(v_Sou._Exts);
                _Gcljsb.AssignFrom(v_Sou._Gcljsb);
            }
        }
        // 对象保存到流的过程
        public override void SaveToStream(System.IO.Stream stream)
        {
            // Writes a positional layout with no field names: first the base data, then each field
            // in a fixed order. LoadFromStream must read back in the same order and with the same
            // types, and any write added, removed or moved without its read shifts every later
            // value. For example, dropping the _Dw write would make the loader take _Dj's data as
            // the _Dw string.
            base.SaveToStream(stream);
            BinSerial.WriteToStream(stream, _Xh);
            BinSerial.WriteToStream(stream, _Deh);
            BinSerial.WriteToStream(stream, _Xmmc);
            BinSerial.WriteToStream(stream, _Dw);
            BinSerial.WriteToStream(stream, _Dj);
            BinSerial.WriteToStream(stream, _Rgf);
            BinSerial.WriteToStream(stream, _Jxf);
            BinSerial.WriteToStream(stream, _Clf);
            BinSerial.WriteToStream(stream, _Xmtz);
            BinSerial.WriteToStream(stream, _Gznr);
            BinSerial.WriteToStream(stream, _Desm);
            BinSerial.WriteToStream(stream, _Gcl);
            BinSerial.WriteToStream(stream, _Gcljss);
            BinSerial.WriteToStream(stream, _Hj);
            BinSerial.WriteToStream(stream, _Rghj);
            BinSerial.WriteToStream(stream, _Jxhj);
            BinSerial.WriteToStream(stream, _Clhj);
            BinSerial.WriteToStream(stream, _Zcf);
            BinSerial.WriteToStream(stream, _Zchj);
            BinSerial.WriteToStream(stream, _Sbf);
            BinSerial.WriteToStream(stream, _Sbhj);
            BinSerial.WriteToStream(stream, _Zcsbf);
            BinSerial.WriteToStream(stream, _Zcsbhj);

            // The fourteen fields in this block are written only when Version is at least 2001.
            // Since the constructor leaves Version at 2005, the block is present unless Version
            // was set lower afterwards.
            if (Version >= 2001)
            {
                BinSerial.WriteToStream(stream, _Rgjcdj);
                BinSerial.WriteToStream(stream, _Rgjchj);
                BinSerial.WriteToStream(stream, _Cljcdj);
                BinSerial.WriteToStream(stream, _Cljchj);
                BinSerial.WriteToStream(stream, _Jxjcdj);
                BinSerial.WriteToStream(stream, _Jxjchj);
                BinSerial.WriteToStream(stream, _Zcjcdj);
                BinSerial.WriteToStream(stream, _Zcjchj);
                BinSerial.WriteToStream(stream, _Sbjcdj);
                BinSerial.WriteToStream(stream, _Sbjchj);
                BinSerial.WriteToStream(stream, _Jgdj);
                BinSerial.WriteToStream(stream, _Jghj);
                BinSerial.WriteToStream(stream, _Wjjdj);
                BinSerial.WriteToStream(stream, _Wjjhj);
            }
            // From _Hssm through _Ext20 every field is written in every version, so this run
            // always starts right after the optional 2001 block.
            BinSerial.WriteToStream(stream, _Hssm);

            BinSerial.WriteToStream(stream, _Rgtzxs);
            BinSerial.WriteToStream(stream, _Rgtzdj);
            BinSerial.WriteToStream(stream, _Rgtzhj);
            BinSerial.WriteToStream(stream, _Jxtzxs);
            BinSerial.WriteToStream(stream, _Jxtzdj);
            BinSerial.WriteToStream(stream, _Jxtzhj);

            // The fee fields are written in the same sequence as they are declared, and
            // LoadFromStream reads them in that sequence. A new fee field must be added at the
            // same point in both methods.
            BinSerial.WriteToStream(stream, _Glfl);
            BinSerial.WriteToStream(stream, _Glf);
            BinSerial.WriteToStream(stream, _Glfhj);
            BinSerial.WriteToStream(stream, _Lrfl);
            BinSerial.WriteToStream(stream, _Lr);
            BinSerial.WriteToStream(stream, _Lrhj);
            BinSerial.WriteToStream(stream, _Zhf);
            BinSerial.WriteToStream(stream, _Zhfhj);
            BinSerial.WriteToStream(stream, _Fxfl);
            BinSerial.WriteToStream(stream, _Fxf);
            BinSerial.WriteToStream(stream, _Fxfhj);
            BinSerial.WriteToStream(stream, _Csfl);
            BinSerial.WriteToStream(stream, _Csf);
            BinSerial.WriteToStream(stream, _Csfhj);
            BinSerial.WriteToStream(stream, _Aqwmsgfl);
            BinSerial.WriteToStream(stream, _Aqwmsgf);
            BinSerial.WriteToStream(stream, _Aqwmsgfhj);
            BinSerial.WriteToStream(stream, _Qtcsfl);
            BinSerial.WriteToStream(stream, _Qtcsf);
            BinSerial.WriteToStream(stream, _Qtcsfhj);
            BinSerial.WriteToStream(stream, _Gffl);
            BinSerial.WriteToStream(stream, _Gf);
            BinSerial.WriteToStream(stream, _Gfhj);
            BinSerial.WriteToStream(stream, _Sjfl);
            BinSerial.WriteToStream(stream, _Sj);
            BinSerial.WriteToStream(stream, _Sjhj);

            BinSerial.WriteToStream(stream, _Grsl);
            BinSerial.WriteToStream(stream, _Grslhj);

            BinSerial.WriteToStream(stream, _Dergf);
            BinSerial.WriteToStream(stream, _Declf);
            BinSerial.WriteToStream(stream, _Dejxf);
            BinSerial.WriteToStream(stream, _Derghj);
            BinSerial.WriteToStream(stream, _Declhj);
            BinSerial.WriteToStream(stream, _Dejxhj);
            BinSerial.WriteToStream(stream, _Deglf);
            BinSerial.WriteToStream(stream, _Deglfhj);
            BinSerial.WriteToStream(stream, _Delr);
            BinSerial.WriteToStream(stream, _Delrhj);
            BinSerial.WriteToStream(stream, _Dezhf);
            BinSerial.WriteToStream(stream, _Dezhfhj);
            BinSerial.WriteToStream(stream, _Decsf);
            BinSerial.WriteToStream(stream, _Decsfhj);
            BinSerial.WriteToStream(stream, _Deaqwmsgf);
            BinSerial.WriteToStream(stream, _Deaqwmsgfhj);
            BinSerial.WriteToStream(stream, _Deqtcsf);
            BinSerial.WriteToStream(stream, _Deqtcsfhj);
            BinSerial.WriteToStream(stream, _Degf);
            BinSerial.WriteToStream(stream, _Degfhj);
            BinSerial.WriteToStream(stream, _Desj);
            BinSerial.WriteToStream(stream, _Desjhj);
            BinSerial.WriteToStream(stream, _Degrsl);
            BinSerial.WriteToStream(stream, _Degrslhj);

            BinSerial.WriteToStream(stream, _Zgcldj);
            BinSerial.WriteToStream(stream, _Zgclhj);
            BinSerial.WriteToStream(stream, _Zgxj);
            BinSerial.WriteToStream(stream, _Zdxj);

            BinSerial.WriteToStream(stream, _Djjsbid);
            BinSerial.WriteToStream(stream, _Djjsbname);
            // _Fymx is written through its own serializer in the middle of the scalars. Its length
            // therefore varies with the number of fee entries, and the position of every field
            // after it depends on that length.
            BinSerial.WriteToStream(stream, _Fymx);
            BinSerial.WriteToStream(stream, _Bz);
            BinSerial.WriteToStream(stream, _IsZy);
            BinSerial.WriteToStream(stream, _Zy);
            BinSerial.WriteToStream(stream, _Klb);

            // The two status ints are written as ints, so their reads must also use int fields for
            // the byte count to match.
            BinSerial.WriteToStream(stream, _Qdtype);
            BinSerial.WriteToStream(stream, _QdStatus);

            BinSerial.WriteToStream(stream, _Fylb);
            BinSerial.WriteToStream(stream, _Jsjsgs);
            BinSerial.WriteToStream(stream, _Jsjssm);
            BinSerial.WriteToStream(stream, _Jsjs);
            BinSerial.WriteToStream(stream, _Fl);
            BinSerial.WriteToStream(stream, _CalcByFl);

            BinSerial.WriteToStream(stream, _Ext1);
            BinSerial.WriteToStream(stream, _Ext2);
            BinSerial.WriteToStream(stream, _Ext3);
            BinSerial.WriteToStream(stream, _Ext4);
            BinSerial.WriteToStream(stream, _Ext5);
            BinSerial.WriteToStream(stream, _Ext6);
            BinSerial.WriteToStream(stream, _Ext7);
            BinSerial.WriteToStream(stream, _Ext8);
            BinSerial.WriteToStream(stream, _Ext9);
            BinSerial.WriteToStream(stream, _Ext10);
            BinSerial.WriteToStream(stream, _Ext11);
            BinSerial.WriteToStream(stream, _Ext12);
            BinSerial.WriteToStream(stream, _Ext13);
            BinSerial.WriteToStream(stream, _Ext14);
            BinSerial.WriteToStream(stream, _Ext15);
            BinSerial.WriteToStream(stream, _Ext16);
            BinSerial.WriteToStream(stream, _Ext17);
            BinSerial.WriteToStream(stream, _Ext18);
            BinSerial.WriteToStream(stream, _Ext19);
            BinSerial.WriteToStream(stream, _Ext20);

            // The five bool slots are written only when Version is at least 2002.
            if (Version >= 2002)
            {
                BinSerial.WriteToStream(stream, _ExtB1);
                BinSerial.WriteToStream(stream, _ExtB2);
                BinSerial.WriteToStream(stream, _ExtB3);
                BinSerial.WriteToStream(stream, _ExtB4);
                BinSerial.WriteToStream(stream, _ExtB5);
            }
            // Dedj and Dehj are written only when Version is at least 2003.
            if (Version >= 2003)
            {
                BinSerial.WriteToStream(stream, _Dedj);
                BinSerial.WriteToStream(stream, _Dehj);
            }
            // The 2005 block comes before the lists, and the 2004 block comes after them; the
            // loader uses the same placement. A stream saved at version 2004 therefore contains
            // _Gcljsb but neither _Fjsdj nor _Fjshj.
            if (Version >= 2005)
            {
                BinSerial.WriteToStream(stream, _Fjsdj);
                BinSerial.WriteToStream(stream, _Fjshj);
            }

            // These five lists are written in every version, each through its own serializer.
            // _Childs writes the nested records of this class as part of this record's data.
            BinSerial.WriteToStream(stream, _Clmx);
            BinSerial.WriteToStream(stream, _Childs);
            BinSerial.WriteToStream(stream, _Xmtzs);
            BinSerial.WriteToStream(stream, _Gznrs);
            BinSerial.WriteToStream(stream, _Exts);
            // _Gcljsb is the last item in the stream and is written only when Version is at least
            // 2004.
            if (Version >= 2004)
            {
                BinSerial.WriteToStream(stream, _Gcljsb);
            }
        }
        // 从流加载到对象的过程
        public override void LoadFromStream(System.IO.Stream stream)
        {
            // Reads back the layout SaveToStream produces, field by field. The optional blocks
            // test LoadVersion rather than Version, at the same thresholds the writer uses. When a
            // test fails the block is not read, and its fields keep the values they had before the
            // call, which is 0 or false on a new or cleared record.
            base.LoadFromStream(stream);
            BinSerial.ReadFromStream(stream, ref _Xh);
            BinSerial.ReadFromStream(stream, ref _Deh);
            BinSerial.ReadFromStream(stream, ref _Xmmc);
            BinSerial.ReadFromStream(stream, ref _Dw);
            BinSerial.ReadFromStream(stream, ref _Dj);
            BinSerial.ReadFromStream(stream, ref _Rgf);
            BinSerial.ReadFromStream(stream, ref _Jxf);
            BinSerial.ReadFromStream(stream, ref _Clf);
            BinSerial.ReadFromStream(stream, ref _Xmtz);
            BinSerial.ReadFromStream(stream, ref _Gznr);
            BinSerial.ReadFromStream(stream, ref _Desm);
            BinSerial.ReadFromStream(stream, ref _Gcl);
            BinSerial.ReadFromStream(stream, ref _Gcljss);
            BinSerial.ReadFromStream(stream, ref _Hj);
            BinSerial.ReadFromStream(stream, ref _Rghj);
            BinSerial.ReadFromStream(stream, ref _Jxhj);
            BinSerial.ReadFromStream(stream, ref _Clhj);
            BinSerial.ReadFromStream(stream, ref _Zcf);
            BinSerial.ReadFromStream(stream, ref _Zchj);
            BinSerial.ReadFromStream(stream, ref _Sbf);
            BinSerial.ReadFromStream(stream, ref _Sbhj);
            BinSerial.ReadFromStream(stream, ref _Zcsbf);
            BinSerial.ReadFromStream(stream, ref _Zcsbhj);

            // For example, with LoadVersion 2000 these fourteen reads are skipped and the next
            // value read is _Hssm. That matches a stream written with Version 2000, where
            // SaveToStream left this block out.
            if (LoadVersion >= 2001)
            {
                BinSerial.ReadFromStream(stream, ref _Rgjcdj);
                BinSerial.ReadFromStream(stream, ref _Rgjchj);
                BinSerial.ReadFromStream(stream, ref _Cljcdj);
                BinSerial.ReadFromStream(stream, ref _Cljchj);
                BinSerial.ReadFromStream(stream, ref _Jxjcdj);
                BinSerial.ReadFromStream(stream, ref _Jxjchj);
                BinSerial.ReadFromStream(stream, ref _Zcjcdj);
                BinSerial.ReadFromStream(stream, ref _Zcjchj);
                BinSerial.ReadFromStream(stream, ref _Sbjcdj);
                BinSerial.ReadFromStream(stream, ref _Sbjchj);
                BinSerial.ReadFromStream(stream, ref _Jgdj);
                BinSerial.ReadFromStream(stream, ref _Jghj);
                BinSerial.ReadFromStream(stream, ref _Wjjdj);
                BinSerial.ReadFromStream(stream, ref _Wjjhj);
            }
            // _Hssm is read in every version, right after the optional 2001 block, as in
            // SaveToStream.
            BinSerial.ReadFromStream(stream, ref _Hssm);

            BinSerial.ReadFromStream(stream, ref _Rgtzxs);
            BinSerial.ReadFromStream(stream, ref _Rgtzdj);
            BinSerial.ReadFromStream(stream, ref _Rgtzhj);
            BinSerial.ReadFromStream(stream, ref _Jxtzxs);
            BinSerial.ReadFromStream(stream, ref _Jxtzdj);
            BinSerial.ReadFromStream(stream, ref _Jxtzhj);

            // The fee reads follow exactly the order of the fee writes. Reordering either method
            // alone would mix up rates, amounts and totals between fee kinds without any error
            // being raised.
            BinSerial.ReadFromStream(stream, ref _Glfl);
            BinSerial.ReadFromStream(stream, ref _Glf);
            BinSerial.ReadFromStream(stream, ref _Glfhj);
            BinSerial.ReadFromStream(stream, ref _Lrfl);
            BinSerial.ReadFromStream(stream, ref _Lr);
            BinSerial.ReadFromStream(stream, ref _Lrhj);
            BinSerial.ReadFromStream(stream, ref _Zhf);
            BinSerial.ReadFromStream(stream, ref _Zhfhj);
            BinSerial.ReadFromStream(stream, ref _Fxfl);
            BinSerial.ReadFromStream(stream, ref _Fxf);
            BinSerial.ReadFromStream(stream, ref _Fxfhj);
            BinSerial.ReadFromStream(stream, ref _Csfl);
            BinSerial.ReadFromStream(stream, ref _Csf);
            BinSerial.ReadFromStream(stream, ref _Csfhj);
            BinSerial.ReadFromStream(stream, ref _Aqwmsgfl);
            BinSerial.ReadFromStream(stream, ref _Aqwmsgf);
            BinSerial.ReadFromStream(stream, ref _Aqwmsgfhj);
            BinSerial.ReadFromStream(stream, ref _Qtcsfl);
            BinSerial.ReadFromStream(stream, ref _Qtcsf);
            BinSerial.ReadFromStream(stream, ref _Qtcsfhj);
            BinSerial.ReadFromStream(stream, ref _Gffl);
            BinSerial.ReadFromStream(stream, ref _Gf);
            BinSerial.ReadFromStream(stream, ref _Gfhj);
            BinSerial.ReadFromStream(stream, ref _Sjfl);
            BinSerial.ReadFromStream(stream, ref _Sj);
            BinSerial.ReadFromStream(stream, ref _Sjhj);

            BinSerial.ReadFromStream(stream, ref _Grsl);
            BinSerial.ReadFromStream(stream, ref _Grslhj);

            // The twenty-four 定额 values are read in every version, in declared order.
            BinSerial.ReadFromStream(stream, ref _Dergf);
            BinSerial.ReadFromStream(stream, ref _Declf);
            BinSerial.ReadFromStream(stream, ref _Dejxf);
            BinSerial.ReadFromStream(stream, ref _Derghj);
            BinSerial.ReadFromStream(stream, ref _Declhj);
            BinSerial.ReadFromStream(stream, ref _Dejxhj);
            BinSerial.ReadFromStream(stream, ref _Deglf);
            BinSerial.ReadFromStream(stream, ref _Deglfhj);
            BinSerial.ReadFromStream(stream, ref _Delr);
            BinSerial.ReadFromStream(stream, ref _Delrhj);
            BinSerial.ReadFromStream(stream, ref _Dezhf);
            BinSerial.ReadFromStream(stream, ref _Dezhfhj);
            BinSerial.ReadFromStream(stream, ref _Decsf);
            BinSerial.ReadFromStream(stream, ref _Decsfhj);
            BinSerial.ReadFromStream(stream, ref _Deaqwmsgf);
            BinSerial.ReadFromStream(stream, ref _Deaqwmsgfhj);
            BinSerial.ReadFromStream(stream, ref _Deqtcsf);
            BinSerial.ReadFromStream(stream, ref _Deqtcsfhj);
            BinSerial.ReadFromStream(stream, ref _Degf);
            BinSerial.ReadFromStream(stream, ref _Degfhj);
            BinSerial.ReadFromStream(stream, ref _Desj);
            BinSerial.ReadFromStream(stream, ref _Desjhj);
            BinSerial.ReadFromStream(stream, ref _Degrsl);
            BinSerial.ReadFromStream(stream, ref _Degrslhj);

            BinSerial.ReadFromStream(stream, ref _Zgcldj);
            BinSerial.ReadFromStream(stream, ref _Zgclhj);
            BinSerial.ReadFromStream(stream, ref _Zgxj);
            BinSerial.ReadFromStream(stream, ref _Zdxj);

            BinSerial.ReadFromStream(stream, ref _Djjsbid);
            BinSerial.ReadFromStream(stream, ref _Djjsbname);
            // The fee list is passed without ref, so the same list object is kept and only its
            // contents come from the stream.
            BinSerial.ReadFromStream(stream, _Fymx);
            BinSerial.ReadFromStream(stream, ref _Bz);
            BinSerial.ReadFromStream(stream, ref _IsZy);
            BinSerial.ReadFromStream(stream, ref _Zy);
            BinSerial.ReadFromStream(stream, ref _Klb);

            // Both status values are read into int fields, matching the int writes in
            // SaveToStream.
            BinSerial.ReadFromStream(stream, ref _Qdtype);
            BinSerial.ReadFromStream(stream, ref _QdStatus);

            BinSerial.ReadFromStream(stream, ref _Fylb);
            BinSerial.ReadFromStream(stream, ref _Jsjsgs);
            BinSerial.ReadFromStream(stream, ref _Jsjssm);
            BinSerial.ReadFromStream(stream, ref _Jsjs);
            BinSerial.ReadFromStream(stream, ref _Fl);
            BinSerial.ReadFromStream(stream, ref _CalcByFl);

            // The twenty extension strings are read in every version, matching the unconditional
            // writes.
            BinSerial.ReadFromStream(stream, ref _Ext1);
            BinSerial.ReadFromStream(stream, ref _Ext2);
            BinSerial.ReadFromStream(stream, ref _Ext3);
            BinSerial.ReadFromStream(stream, ref _Ext4);
            BinSerial.ReadFromStream(stream, ref _Ext5);
            BinSerial.ReadFromStream(stream, ref _Ext6);
            BinSerial.ReadFromStream(stream, ref _Ext7);
            BinSerial.ReadFromStream(stream, ref _Ext8);
            BinSerial.ReadFromStream(stream, ref _Ext9);
            BinSerial.ReadFromStream(stream, ref _Ext10);
            BinSerial.ReadFromStream(stream, ref _Ext11);
            BinSerial.ReadFromStream(stream, ref _Ext12);
            BinSerial.ReadFromStream(stream, ref _Ext13);
            BinSerial.ReadFromStream(stream, ref _Ext14);
            BinSerial.ReadFromStream(stream, ref _Ext15);
            BinSerial.ReadFromStream(stream, ref _Ext16);
            BinSerial.ReadFromStream(stream, ref _Ext17);
            BinSerial.ReadFromStream(stream, ref _Ext18);
            BinSerial.ReadFromStream(stream, ref _Ext19);
            BinSerial.ReadFromStream(stream, ref _Ext20);

            // The bool slots are read only when LoadVersion is at least 2002. Otherwise they keep
            // their current values, false on a new or cleared record.
            if (LoadVersion >= 2002)
            {
                BinSerial.ReadFromStream(stream, ref _ExtB1);
                BinSerial.ReadFromStream(stream, ref _ExtB2);
                BinSerial.ReadFromStream(stream, ref _ExtB3);
                BinSerial.ReadFromStream(stream, ref _ExtB4);
                BinSerial.ReadFromStream(stream, ref _ExtB5);
            }
            // Dedj and Dehj are read only when LoadVersion is at least 2003, matching the writer's
            // gate.
            if (LoadVersion >= 2003)
            {
                BinSerial.ReadFromStream(stream, ref _Dedj);
                BinSerial.ReadFromStream(stream, ref _Dehj);
            }
            // The 2005 pair is read before the lists, at the same position where SaveToStream
            // writes it, even though its version number is higher than that of the Gcljsb block
            // below.
            if (LoadVersion >= 2005)
            {
                BinSerial.ReadFromStream(stream, ref _Fjsdj);
                BinSerial.ReadFromStream(stream, ref _Fjshj);
            }

            // The lists are filled in place from the stream in the same order they were written.
            // _Childs receives the nested records of this class.
            BinSerial.ReadFromStream(stream, _Clmx);
            BinSerial.ReadFromStream(stream, _Childs);
            BinSerial.ReadFromStream(stream, _Xmtzs);
            BinSerial.ReadFromStream(stream, _Gznrs);
            BinSerial.ReadFromStream(stream, _Exts);
            // _Gcljsb is read last and only when LoadVersion is at least 2004. An earlier stream
            // ends before it, so the list keeps its current contents.
            if (LoadVersion >= 2004)
            {
                BinSerial.ReadFromStream(stream, _Gcljsb);
            }
        }
    }
}
