namespace ScanPackHelper
{
    /* 3D transform: rows X, Y, Z of the rotation matrix with the translation D in the last column */
    public struct Xform_3d_type
    {
        public float Xx;
        public float Yx;
        public float Zx;
        public float Dx;
        public float Xy;
        public float Yy;
        public float Zy;
        public float Dy;
        public float Xz;
        public float Yz;
        public float Zz;
        public float Dz;
    };
}
