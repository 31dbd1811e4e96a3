// Stand-in for Rebex.Net.SshPrivateKey / SshPublicKey: a key is the content of its key file;
// two keys are equal when their files hold the same bytes.
using System.IO;
using System.Linq;

namespace Rebex.Net
{
    public class SshPrivateKey
    {
        public SshPrivateKey(string path, string password)
        {
            Data = File.ReadAllBytes(path);
        }

        public byte[] Data { get; }
    }

    public class SshPublicKey
    {
        public SshPublicKey(string path)
        {
            Data = File.ReadAllBytes(path);
        }

        public byte[] Data { get; }

        public override bool Equals(object obj) => obj is SshPublicKey other && Data.SequenceEqual(other.Data);

        public override int GetHashCode() => Data.Length;
    }
}
