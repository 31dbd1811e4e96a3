/*
 * Turns a VISION_ECR result code into a message string, taking the text from the project's
 * localized resources. Each listed code maps to the resource entry of the same name. A code added
 * to the enum therefore also needs a resource string and a case here; without the case it gets the
 * default text. VISION_OK has a message too, so callers can show text for every result, not only
 * for failures.
 */
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    /// <summary>
    /// Provides helper methods for handling vision error codes.
    /// </summary>
    public static class VisionErrorHelper
    {
        /// <summary>
        /// Gets the error message string corresponding to the specified vision error code.
        /// </summary>
        /// <param name="errorCode">The vision error code.</param>
        /// <returns>The resource string associated with the error code.</returns>
        public static string GetErrorString(VISION_ECR errorCode)
        {
            // Each case names a generated resource property, so a renamed or removed resource
            // entry fails the build rather than failing at run time.
            switch (errorCode)
            {
                // Success still yields a string, so callers need no separate path for results that
                // are not errors.
                case VISION_ECR.VISION_OK:
                    return Resources.VISION_OK;
                case VISION_ECR.VISION_HOLE_TOO_BIG:
                    return Resources.VISION_HOLE_TOO_BIG;
                case VISION_ECR.VISION_HOLE_TOO_SMALL:
                    return Resources.VISION_HOLE_TOO_SMALL;
                // The AOI-related codes (invalid AOI, centre outside AOI, invalid points, invalid
                // width and invalid height) each map to their own entry, so each can be given its
                // own text.
                case VISION_ECR.VISION_INVALID_AOI:
                    return Resources.VISION_INVALID_AOI;
                case VISION_ECR.VISION_CENTER_OUT_OF_FOV:
                    return Resources.VISION_CENTER_OUT_OF_FOV;
                case VISION_ECR.VISION_CENTER_OUT_OF_AOI:
                    return Resources.VISION_CENTER_OUT_OF_AOI;
                case VISION_ECR.VISION_TOO_MUCH_IMAGE_NOISE:
                    return Resources.VISION_TOO_MUCH_IMAGE_NOISE;
                case VISION_ECR.VISION_CANT_ALLOCATE_MEMORY:
                    return Resources.VISION_CANT_ALLOCATE_MEMORY;
                case VISION_ECR.VISION_CORRELATION_PEAK_NOT_FOUND:
                    return Resources.VISION_CORRELATION_PEAK_NOT_FOUND;
                case VISION_ECR.VISION_MATH_DLL_NOT_FOUND:
                    return Resources.VISION_MATH_DLL_NOT_FOUND;
                case VISION_ECR.VISION_ARRAY_INDEXING_ERROR:
                    return Resources.VISION_ARRAY_INDEXING_ERROR;
                case VISION_ECR.VISION_CANNOT_CREATE_FILE:
                    return Resources.VISION_CANNOT_CREATE_FILE;
                case VISION_ECR.VISION_CANNOT_OPEN_FILE:
                    return Resources.VISION_CANNOT_OPEN_FILE;
                case VISION_ECR.VISION_NO_IMAGE:
                    return Resources.VISION_NO_IMAGE;
                case VISION_ECR.VISION_TOO_FEW_FITTING_POINTS:
                    return Resources.VISION_TOO_FEW_FITTING_POINTS;
                case VISION_ECR.VISION_TOO_MANY_FITTING_POINTS:
                    return Resources.VISION_TOO_MANY_FITTING_POINTS;
                case VISION_ECR.VISION_NUM_HANDLES_EXCEED_MAX:
                    return Resources.VISION_NUM_HANDLES_EXCEED_MAX;
                case VISION_ECR.VISION_ALGORITHM_NOT_SPECIFIED:
                    return Resources.VISION_ALGORITHM_NOT_SPECIFIED;
                case VISION_ECR.VISION_POINT_OUTSIDE_RING:
                    return Resources.VISION_POINT_OUTSIDE_RING;
                case VISION_ECR.VISION_SHIFT_BIGGER_FOV:
                    return Resources.VISION_SHIFT_BIGGER_FOV;
                case VISION_ECR.VISION_RECTANGLE_NOT_CORRECT:
                    return Resources.VISION_RECTANGLE_NOT_CORRECT;
                case VISION_ECR.VISION_CIRCLE_OUT_OF_FOV:
                    return Resources.VISION_CIRCLE_OUT_OF_FOV;
                case VISION_ECR.VISION_TEMPLATE_TOO_LARGE:
                    return Resources.VISION_TEMPLATE_TOO_LARGE;
                case VISION_ECR.VISION_CANT_FIND_EDGE:
                    return Resources.VISION_CANT_FIND_EDGE;
                case VISION_ECR.VISION_EDGE_DETECTION_DIRECTION_NOT_CORRECT:
                    return Resources.VISION_EDGE_DETECTION_DIRECTION_NOT_CORRECT;
                case VISION_ECR.VISION_INVALID_AOI_POINTS:
                    return Resources.VISION_INVALID_AOI_POINTS;
                case VISION_ECR.VISION_INVALID_DIRECTION:
                    return Resources.VISION_INVALID_DIRECTION;
                case VISION_ECR.VISION_ERROR_READING_FILE:
                    return Resources.VISION_ERROR_READING_FILE;
                case VISION_ECR.VISION_POINTS_OUTSIDE_AOI:
                    return Resources.VISION_POINTS_OUTSIDE_AOI;
                case VISION_ECR.VISION_CANT_FIND_POINTS_INSIDE_AOI:
                    return Resources.VISION_CANT_FIND_POINTS_INSIDE_AOI;
                // The metric check and each axis and angle threshold have separate codes and
                // entries, so the X, Y, Z and angle cases can each get distinct text.
                case VISION_ECR.VISION_METRIC_THRESHOLD_NOT_MET:
                    return Resources.VISION_METRIC_THRESHOLD_NOT_MET;
                case VISION_ECR.VISION_X_THRESHOLD_EXCEEDED:
                    return Resources.VISION_X_THRESHOLD_EXCEEDED;
                case VISION_ECR.VISION_Y_THRESHOLD_EXCEEDED:
                    return Resources.VISION_Y_THRESHOLD_EXCEEDED;
                case VISION_ECR.VISION_Z_THRESHOLD_EXCEEDED:
                    return Resources.VISION_Z_THRESHOLD_EXCEEDED;
                case VISION_ECR.VISION_ANGLE_X_THRESHOLD_EXCEEDED:
                    return Resources.VISION_ANGLE_X_THRESHOLD_EXCEEDED;
                case VISION_ECR.VISION_ANGLE_Y_THRESHOLD_EXCEEDED:
                    return Resources.VISION_ANGLE_Y_THRESHOLD_EXCEEDED;
                case VISION_ECR.VISION_ANGLE_Z_THRESHOLD_EXCEEDED:
                    return Resources.VISION_ANGLE_Z_THRESHOLD_EXCEEDED;
                case VISION_ECR.VISION_INVALID_AOI_WIDTH:
                    return Resources.VISION_INVALID_AOI_WIDTH;
                case VISION_ECR.VISION_INVALID_AOI_HEIGHT:
                    return Resources.VISION_INVALID_AOI_HEIGHT;
                case VISION_ECR.VISION_INVALID_INPUT:
                    return Resources.VISION_INVALID_INPUT;
                case VISION_ECR.VISION_ERROR_LOADING_IMAGE:
                    return Resources.VISION_ERROR_LOADING_IMAGE;
                case VISION_ECR.VISION_FAILED:
                    return Resources.VISION_FAILED;
                // Any value without a case, including an integer cast to VISION_ECR that no member
                // defines, returns this fixed English literal. Because the literal is not taken
                // from the resources, it stays the same in every UI language.
                default:
                    return "Unknown error code";
            }
        }
    }
}
