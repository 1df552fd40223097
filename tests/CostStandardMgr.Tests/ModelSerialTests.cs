/*
 * Builds a small project with a unit document holding three tables, saves it to XML and to a
 * binary stream, and loads each into a fresh object. It then compares each copy's XML text with
 * the original's, and checks a nested detail value and a parent link after the binary load.
 */
using System.IO;
using CostStandardMgr.FormatData;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>The project model comes back equal through its XML and its binary form.</summary>
    public class ModelSerialTests
    {
        private static uSjDataDoc Project()
        {
            uSjDataDoc sj = new uSjDataDoc { XmName = "测试项目", Sjlx = "4", Gcgmsj = 1200.5 };
            uDataDoc doc = new uDataDoc { DocName = "单位工程1", GcTag = "DWGC", Deep = 2 };
            uQDDeDataTbl jjb = new uQDDeDataTbl { TableName = "JJB", HeadName = "分部分项清单" };
            uQdDeData qd = new uQdDeData { Qdtype = 2, Deep = 1, Deh = "010101001001", Xmmc = "挖一般土方", Dw = "m3", Gcl = 10.25, Dj = 12.5 };
            uQdDeData de = new uQdDeData { Qdtype = 3, Deep = 2, Deh = "1-1", Xmmc = "人工挖土方", Gcl = 10.25 };
            de.Clmx.Add(new uDeClData { Dm = "R001", Xhl = 0.5, Sl = 5.125 });
            // qd gets a copy of de as its child, while de itself is also added to JJB as the
            // table's second row.
            qd.Childs.Add(de.Clone());
            jjb.Add(qd);
            jjb.Add(de);
            uClDataTbl clb = new uClDataTbl { TableName = "CLB", HeadName = "工料机汇总" };
            clb.Add(new uClData { Dm = "R001", Mc = "综合工日", Ysj = 98.5, Sl = 5.125 });
            uFyDataTbl fyb = new uFyDataTbl { TableName = "FYB", HeadName = "单位工程费用汇总" };
            fyb.Add(new uFyData { Name = "工程造价", Fylb = "1001", Je = 1500.75 });
            doc.Childs.Add(jjb);
            doc.Childs.Add(clb);
            doc.Childs.Add(fyb);
            sj.Add(new uDataDoc { DocName = "测试项目", GcTag = "ZGC" });
            sj.Add(doc);
            sj.ReformParent();
            return sj;
        }

        [Fact]
        public void Project_round_trips_through_xml_and_binary()
        {
            uSjDataDoc sj = Project();
            string xml = sj.XMLText;

            uSjDataDoc fromXml = new uSjDataDoc();
            fromXml.XMLText = xml;
            Assert.Equal(xml, fromXml.XMLText);

            MemoryStream stream = new MemoryStream();
            sj.SaveToStream(stream);
            // Rewinds so LoadFromStream reads from the first byte SaveToStream wrote.
            stream.Position = 0;
            uSjDataDoc fromBin = new uSjDataDoc();
            fromBin.LoadFromStream(stream);
            // Proves the loader consumed exactly the bytes the saver wrote, no fewer.
            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(xml, fromBin.XMLText);

            // Index 1 is the unit document added second, and in JJB it is de, added after qd.
            uQdDeData de = (fromBin[1] as uDataDoc).TableByName("JJB")[1] as uQdDeData;
            Assert.Equal(0.5, (de.Clmx[0] as uDeClData).Xhl);
            Assert.Same(fromBin, (fromBin[1] as uDataDoc).Parent);
        }
    }
}
