/*
 * Checks two Project behaviours against settings written by TestEnvironment.Settings: values
 * changed after the Project exists are still seen, with an empty value falling back to a default,
 * and the sample-tree draw follows the RandomParam set on the project.
 */
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Xunit;

namespace Teldevex.Heureka.Mobile.Tests
{
    public class ProjectTests
    {
        [Fact]
        public void Project_reads_app_ini_again_on_every_use_and_an_empty_value_falls_back_to_the_default()
        {
            TestEnvironment.Settings();
            Project project = new Project();
            // The settings change only after construction, so the asserts pass only if each
            // property read goes back to app.ini; PosTexMaxDiff is empty and 50 is expected.
            TestEnvironment.Settings("CaliperModel", "1", "PosTexMaxDiff", "");
            Assert.Equal(Project.CaliperModelType.DigitechMantax, project.CaliperModel);
            Assert.Equal(50, project.PosTexMaxDiff);
            project.Dispose();
        }

        [Theory]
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
            // At 0 mm, 1e-6 * 0^2 is 0 and no sample tree is expected; at 1000 mm the product is 1
            // and a sample tree is expected.
            Assert.Equal(expected, RandomParam.IsSampleTree(diameter, project));
            project.Dispose();
        }
    }
}
