// Stand-in for Loxodon Framework's stream decryptors (Loxodon.Framework.Security.Cryptography):
// only the algorithm name that picks a loader; nothing is decrypted here.
namespace Loxodon.Framework.Security.Cryptography
{
    public interface IStreamDecryptor
    {
        string AlgorithmName { get; }
    }

    public class RijndaelCryptograph : IStreamDecryptor
    {
        private readonly int keySize;

        public RijndaelCryptograph(int keySize, byte[] key, byte[] iv)
        {
            this.keySize = keySize;
        }

        public string AlgorithmName { get { return "AES" + keySize; } }
    }
}
