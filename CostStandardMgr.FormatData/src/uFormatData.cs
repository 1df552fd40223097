/*
 * Defines shared packet-type ids, table name strings and a standard-format enumeration, plus a
 * list type that extends uTblBase with an attached uDynCellDataTbl named Exts. Each override on
 * uBaseDataList lets the base class handle its own data first and then handles Exts, so base
 * content and Exts are cleared, copied and serialized together. The binary save writes Exts
 * straight after the base data, and the load reads it back in that same order.
 */
using PengeSoft.Data;
using System.Xml;
using System.IO;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// The 6624 and 6625 ids sit outside the 7000 to 7999 base range described on tdt_base.
    /// </summary>
    public class CommDef
    {
        /// <summary>
        /// 基础数据packetType基础范围(7000~7999)
        /// </summary>
        public const int tdt_base = 7000;
        /// <summary>
        /// 上级基础数据模板文档
        /// </summary>
        public const int tdt_uSjDataDoc = 7001;
        /// <summary>
        /// 单位工程数据文档,整个项目工程文档模板的完整封装
        /// </summary>
        public const int tdt_uDataDoc = 7002;
        /// <summary>
        /// 工程信息,用于填充到模板中的相应位置
        /// </summary>
        public const int tdt_uPrjInfoDataTbl = 7003;
        /// <summary>
        /// 主体属性数据集,合并了1~N个子属性数据集,用于单位工程各页面项目填充X位置的数据存储
        /// </summary>
        public const int tdt_uDynCellDatTbl = 7005;
        /// <summary>
        /// 自定义计价/技术标分部分项属性数据集,用于单位工程主体属性数据集中,独立处理分部分项的属性明细数据
        /// </summary>
        public const int tdt_uZhdjjsbFyDataTbl = 7007;
        /// <summary>
        /// 自定义计价/技术标主体属性数据集
        /// </summary>
        public const int tdt_uZhdjjsbDataTbl = 7009;
        /// <summary>
        /// 定额工程费用表
        /// </summary>
        public const int tdt_uFyDataTbl = 7011;
        /// <summary>
        /// 定额价材料表,工料机汇总表(具有价差列属性的材料表)
        /// </summary>
        public const int tdt_uClDataTbl = 7013;
        /// <summary>
        /// 定额清单分部分项数据列表;整个项目定额清单页面;
        /// </summary>
        public const int tdt_uQDDeDataTbl = 7015;
        /// <summary>
        /// 单位品目表
        /// </summary>
        public const int tdt_uDeClDataList = 7017;

        /// <summary>
        /// 价差数据检查评估结果集管理对象
        /// </summary>
        public const int rdtuCheckResultList = 6624;
        /// <summary>
        /// 价差数据检查评估结果集单条数据
        /// </summary>
        public const int rdtuCheckResultData = 6625;

        /// <summary>
        /// Table name strings, used as they stand.
        /// </summary>
        public const string PartialListTblName = "JJB";
        public const string UnitProjectTblName = "DWGCXX";
        public const string FeeTblName = "FYB";
        public const string MaterialTblName = "CLB";

        /// <summary>
        /// Each member has an explicit integer value from 0 to 6, so a value never depends on its
        /// position in the list.
        /// </summary>
        public enum _standardType
        {
            Sc_Cjz = 0, //四川造价;
            Hn_Ydbx = 1, //河南移动;
            Bj_Zip = 2, //北京清单定额标准;
            Cq_Qtf = 3, //重庆石油天然气管道等专业市政工程预算定额;
            Sy_none = 4, //未知格式;
            Bj_Jdz = 5,
            Gb_Xml = 6,//各大标准
        }
    }

    public class uBaseDataList : uTblBase
    {
        /// <summary>
        /// Created in the constructor, so a new instance always has an empty, non-null Exts.
        /// </summary>
        private uDynCellDataTbl _Exts;

        /// <summary>
        /// 构造函数
        /// </summary>
        public uBaseDataList()
        {
            _Exts = new uDynCellDataTbl();
        }

        /// <summary>
        /// 附加项
        /// </summary>
        public uDynCellDataTbl Exts
        {
            get { return _Exts; }
            // Replaces the held instance, so later Clear, copy and serialization calls act on the
            // new object.
            set { _Exts = value; }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            _Exts.Clear();  
        }

        /// <summary>
        /// XML编码
        /// </summary>
        /// <param name="node"></param>
        public override void XMLEncode(XmlNode node)
        {
            base.XMLEncode(node);
            // An empty Exts is left out of the XML entirely.
            if( _Exts.Count>0) WriteXMLValue(node, "Exts", _Exts);
        }

        /// <summary>
        /// XML解码
        /// </summary>
        /// <param name="node"></param>
        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);
            // Read regardless of whether XMLEncode wrote an Exts node.
            ReadXMLValue(node, "Exts", _Exts);
        }

        /// <summary>
        /// 赋值
        /// </summary>
        /// <param name="sou"></param>
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            // For a source that is not a uBaseDataList, only the base data is copied and the
            // current Exts is kept.
            uBaseDataList xsou = sou as uBaseDataList;
            if(xsou!=null)
            {
                // Copies into the existing _Exts rather than sharing the source's object.
                _Exts.AssignFrom(xsou._Exts);
            }
        }

        /// <summary>
        /// 保存到流
        /// </summary>
        /// <param name="stream"></param>
        public override void SaveToStream(System.IO.Stream stream)
        {
            base.SaveToStream(stream);
            // Unlike the XML path, Exts is written even when empty, which lets LoadFromStream read
            // it without a check.
            BinSerial.WriteToStream(stream,_Exts);
        }

        /// <summary>
        /// 从流加载
        /// </summary>
        /// <param name="stream"></param>
        public override void LoadFromStream(System.IO.Stream stream)
        {
            base.LoadFromStream(stream);
            // Must stay in the same position as the write in SaveToStream, or the stream is
            // misread.
            BinSerial.ReadFromStream(stream, _Exts);
        }
    }
}
