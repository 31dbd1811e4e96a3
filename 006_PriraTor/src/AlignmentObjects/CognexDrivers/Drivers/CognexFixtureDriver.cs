/*
 * Sets up a VisionPro fixture tool that puts a fixtured coordinate space, under a caller-given
 * name, onto an input image and outputs it in the input image's space. One transform object is
 * created once and attached to the run parameters. SetInputImage rewrites that object in place for
 * each image, and UpdateCogTool attaches the same object to any replacement tool. Run succeeds
 * when the tool produces an output image, which OutputImage then exposes.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.Implementation;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Imaging;
using ScanPackHelper;
using System;
using PriraTor.Properties;

    namespace PriraTor.AlignmentObjects.CognexDrivers.Drivers
    {
        internal class CognexFixtureDriver : CognexVisionProDriver
        {
            /// <summary>
            /// Shared with the run parameters by reference, so updating its elements in
            /// SetInputImage changes what the tool applies without reassigning RunParams.
            /// </summary>
            private CogTransform2DLinear cogTransform;
            private CogFixture cogRunParams;
            private CogFixtureTool cogTool;
            private string fixtureName;

            internal ICogImage OutputImage
            {
                get
                {
                    ThrowIfDisposed();
                    return cogTool.OutputImage;
                }
            }

            internal override CogToolBase CogTool => cogTool;

            internal CognexFixtureDriver(string fixtureName)
            {
                this.fixtureName = fixtureName;
                Configure();
            }

            /// <summary>
            /// Builds the transform, run parameters and tool once; fixtureName must already be set,
            /// which is why the constructor assigns it first.
            /// </summary>
            private void Configure()
            {
                ThrowIfDisposed();
                cogTransform = new CogTransform2DLinear();
                cogRunParams = new CogFixture();
                cogRunParams.Action = CogFixtureActionConstants.UnfixtureFromFixtured;
                cogRunParams.SpaceToOutput = CogFixtureSpaceToOutputConstants.InputImage;
                cogRunParams.FixturedSpaceName = fixtureName;
                // Lets duplicate fixtured space names through instead of rejecting them.
                cogRunParams.FixturedSpaceNameDuplicateHandling = CogFixturedSpaceNameDuplicateHandlingConstants.AllowDuplicateName;
                cogRunParams.UnfixturedFromFixturedTransform = cogTransform;
                cogTool = new CogFixtureTool();
                cogTool.RunParams = cogRunParams;
            }

            internal override void SetInputImage(CognexImageInput input)
            {
                // Two input forms are accepted: bitmap info with its own transform, or a ready
                // CogImage with an explicit transform; anything else throws.
                if (input == null)
                {
                    throw new ArgumentNullException("input");
                }
                if (input.BitmapInfo != null)
                {
                    // Half width and height give the image centre; for 640×480 this is (320, 240).
                    float centerX = (float)input.BitmapInfo.Width / 2f;
                    float centerY = (float)input.BitmapInfo.Height / 2f;

                    Xform_3d_type transform = default;
                    Xform_3d_type inputTransform = input.BitmapInfo.Transform;
                    // The bitmap's transform is inverted before use; the inverse is written into
                    // transform.
                    ScanPackLib.spk_inv_xform(ref inputTransform, ref transform);
                    Xform_3d_type invTransform = transform;
                    // The local name shadows the field but refers to the same shared object.
                    CogTransform2DLinear cogTransform = this.cogTransform;
                    // The inverse's translation is shifted by the image centre. Example: an
                    // inverse translation of (10, -5) on a 640×480 image gives (330, 235).
                    cogTransform.SetMatrixElementsTranslation(invTransform.Xx, invTransform.Yx, invTransform.Xy, invTransform.Yy, invTransform.Dx + centerX, invTransform.Dy + centerY);
                    cogTool.InputImage = CognexImageFactory.CreateCogImage(input.BitmapInfo);
                }
                else if (input.CogImage != null && input.TransformSet)
                {
                    CogTransform2DLinear cogTransform = this.cogTransform;
                    // On this path the caller's transform is copied as given, with no inversion
                    // and no centre offset.
                    cogTransform.SetMatrixElementsTranslation(input.Transform.Xx, input.Transform.Yx, input.Transform.Xy, input.Transform.Yy, input.Transform.Dx, input.Transform.Dy);
                    cogTool.InputImage = input.CogImage;
                }
                else
                {
                    throw new ArgumentException(Resources.CognexImageInputInvalid);
                }
            }

            internal override void ClearInputImage()
            {
                cogTool.InputImage = null;
            }

            internal override bool Run()
            {
                ThrowIfDisposed();
                cogTool.Run();
                // Success means an output image was produced.
                return cogTool.OutputImage != null;
            }

            internal override void UpdateCogTool<TTool>(TTool updatedTool)
            {
                ThrowIfDisposed();
                CogFixtureTool obj = updatedTool as CogFixtureTool;
                if (obj == null)
                {
                    throw new InvalidCastException($"Expected CogTool of type {cogTool.GetType().Name}");
                }
                // The shared transform is attached to the new tool so that later SetInputImage
                // calls still drive it.
                obj.RunParams.UnfixturedFromFixturedTransform = cogTransform;
                cogTool = obj;
            }

            protected override void Dispose(bool disposing)
            {
                // Releases the shared transform, the run parameters and the tool, then chains to
                // the base disposal.
                PerformDispose(disposing, delegate
                {
                    DisposeAndNull(ref cogTransform);
                    DisposeAndNull(ref cogRunParams);
                    DisposeAndNull(ref cogTool);
                }, delegate
                {
                    base.Dispose(disposing);
                });
            }
        }
    }
