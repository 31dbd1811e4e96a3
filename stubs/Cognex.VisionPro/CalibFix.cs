/*
 * Stand-in for Cognex.VisionPro.CalibFix: the fixture tool. A run really fixtures the image: the
 * output is a copy of the input whose pixel-from-root transform is composed with the fixture transform
 * and whose selected space is the fixtured space name.
 */
using System;
using Cognex.VisionPro.Implementation;

namespace Cognex.VisionPro.CalibFix
{
    public enum CogFixtureActionConstants { FixtureFromUnfixtured, UnfixtureFromFixtured }

    public enum CogFixtureSpaceToOutputConstants { InputImage, FixturedSpace }

    public enum CogFixturedSpaceNameDuplicateHandlingConstants { Error, AllowDuplicateName }

    [Serializable]
    public class CogFixture : CogObjectBase
    {
        public CogFixtureActionConstants Action { get; set; }
        public CogFixtureSpaceToOutputConstants SpaceToOutput { get; set; }
        public string FixturedSpaceName { get; set; } = "Fixture";
        public CogFixturedSpaceNameDuplicateHandlingConstants FixturedSpaceNameDuplicateHandling { get; set; }
        public CogTransform2DLinear UnfixturedFromFixturedTransform { get; set; } = new CogTransform2DLinear();
    }

    [Serializable]
    public class CogFixtureTool : CogToolBase
    {
        public ICogImage InputImage { get; set; }
        public CogFixture RunParams { get; set; } = new CogFixture();
        public ICogImage OutputImage { get; private set; }

        public override void Run()
        {
            OutputImage = null;
            if (!(InputImage is CogImage8Grey input))
            {
                RunStatus = new CogRunStatus { Result = CogToolResultConstants.Error, Message = "No input image" };
                return;
            }
            CogImage8Grey output = input.Copy();
            output.PixelFromRootTransform = input.PixelFromRootTransform.Compose(RunParams.UnfixturedFromFixturedTransform.Invert());
            output.SelectedSpaceName = RunParams.FixturedSpaceName;
            OutputImage = output;
            RunStatus = new CogRunStatus { Result = CogToolResultConstants.Accept };
        }
    }
}
