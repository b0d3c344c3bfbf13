/*
 * Builds a two-level ProjectTree in memory: a root, one system node, and a capacity child carrying
 * a value type. It writes the tree twice to the same path, to show that an existing file is
 * overwritten without failing, then reads it back. The test checks that each name, value and
 * valuetype survives the round trip, and that Read of a missing file gives null.
 */
using BelviDex.Project;
using Xunit;

namespace VrfReportLib.Tests
{
    public class ProjectTreeTests
    {
        [Fact]
        public void WrittenTreeReadsBackAndAMissingFileReadsAsNull()
        {
            string path = Pdf.Temp("tree.xml");
            ProjectTree tree = new ProjectTree();
            tree.Root._self = new Attribute { name = "project", value = "Harbour View" };
            PNode system = new PNode();
            system._self = new Attribute { name = "system", value = "GROUP 1" };
            system._childNode.Add(new PNode { _self = new Attribute { name = "capacity", value = "50.4", valuetype = "Double" } });
            tree.Root._childNode.Add(system);

            Assert.True(tree.Write(path));
            Assert.True(tree.Write(path));
            ProjectTree read = ProjectTree.Read(path);

            Assert.Equal("Harbour View", read.Root._self.value);
            Assert.Equal("GROUP 1", read.Root._childNode[0]._self.value);
            Attribute capacity = read.Root._childNode[0]._childNode[0]._self;
            Assert.Equal(new[] { "capacity", "50.4", "Double" }, new[] { capacity.name, capacity.value, capacity.valuetype });
            Assert.Null(ProjectTree.Read(Pdf.Temp("no-such-tree.xml")));
        }
    }
}
