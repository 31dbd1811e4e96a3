/*
 * Enumerations of the QuaneMex type library that the declarations name. Only the members the code
 * uses are listed: frJointMotionType and frAESWorldOrientType are the defaults of the reach checks.
 * The code gives no values, so the members take the first one.
 */
namespace QuaneMex
{
    public enum FRELoadOptionConstants : int { }
    public enum FREMotionTypeConstants : int { frJointMotionType }
    public enum FREOrientTypeConstants : int { frAESWorldOrientType }
    public enum FREPipeStateConstants : int { }
    public enum FREProgramTypeConstants : int { }
    public enum FRERejectModeConstants : int { }
    public enum FREStatusTypeConstants : int { }
    public enum FRETaskIgnoreConstants : int { }
}
