using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Xunit;

namespace Teldevex.Heureka.Mobile.Tests
{
    public class ProjectTests
    {
        [Fact]
        public void Project_reads_its_settings_from_app_ini()
        {
            TestEnvironment.Settings();
            Project project = new Project();
            Assert.Equal("COM8", project.ComPort_Caliper);
            Assert.Equal("COM9", project.ComPort_GPS);
            Assert.Equal("", project.ComPort_DME);
            Assert.Equal(Project.CaliperModelType.DigitechProfessional, project.CaliperModel);
            Assert.Equal(21, project.GetTreeCodeFromCaliperCode(2));
            Assert.Equal(3, project.PosTexNumberOfValues);
            Assert.Equal("1000", project.LaserTimerIntervall);

            // Read again on every use; an empty value falls back to the default.
            TestEnvironment.Settings("CaliperModel", "1", "PosTexMaxDiff", "", "ComPort_DME", "COM5");
            Assert.Equal(Project.CaliperModelType.DigitechMantax, project.CaliperModel);
            Assert.Equal(50, project.PosTexMaxDiff);
            Assert.Equal("COM5", project.ComPort_DME);
            project.Dispose();
        }

        [Theory]
        [InlineData(1.0, 0, 0.0, 150, true)]     // P1 alone: every tree
        [InlineData(0.0, 0, 0.0, 150, false)]    // all 0: none
        [InlineData(0.0, 2, 1e-6, 1000, true)]   // P3 * d^P2 reaches 1 at 1000 mm
        [InlineData(0.0, 2, 1e-6, 0, false)]
        public void Sample_tree_draw_follows_the_treatment_units_parameters(double p1, int p2, double p3, int diameter, bool expected)
        {
            TestEnvironment.Settings();
            Project project = new Project();
            Assert.False(RandomParam.IsSampleTree(diameter, project));  // no treatment unit open yet
            RandomParam rp = new RandomParam();
            rp.P1 = p1;
            rp.P2 = p2;
            rp.P3 = p3;
            project.RndParams = rp;
            Assert.Equal(expected, RandomParam.IsSampleTree(diameter, project));
            project.Dispose();
        }
    }
}
