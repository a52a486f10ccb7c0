// Stand-in for the hosts' TLS certificates: a CA of the stub server's own and one certificate per host it answers as.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Mono.Security.X509;
using Mono.Security.X509.Extensions;

namespace PriviMex.StubServer
{
    /// <summary>
    /// Makes the CA at first start and signs host certificates with it on demand; each data directory gets
    /// the CA as ca.crt (PEM) for cert-sync. Nothing is trusted until the start script runs cert-sync on it.
    /// One CA serves every stub server of the user (kept in PriviMex.StubServer.CA beside the default data
    /// directory): cert-sync makes the given file the whole user trust store, so with a CA per data
    /// directory each sync took the trust from every other server running and their hosts failed the
    /// chain check.
    /// </summary>
    public class Certificates
    {
        private readonly Dictionary<string, X509Certificate2> _hosts = new Dictionary<string, X509Certificate2>(StringComparer.OrdinalIgnoreCase);
        private readonly Mono.Security.X509.X509Certificate _ca;
        private readonly RSA _caKey;

        public string CaPath { get; }

        public Certificates(string dataDir)
        {
            CaPath = Path.Combine(dataDir, "ca.crt");
            var caDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PriviMex.StubServer.CA");
            var pfxPath = Path.Combine(caDir, "ca.pfx");
            if (!File.Exists(pfxPath))
            {
                Directory.CreateDirectory(caDir);
                try
                {
                    // Servers starting together: the one that makes the lock file makes the CA, the others wait for it.
                    new FileStream(Path.Combine(caDir, "ca.lock"), FileMode.CreateNew).Dispose();
                    MakeCa(pfxPath);
                }
                catch (IOException)
                {
                    for (int i = 0; i < 600 && !File.Exists(pfxPath); i++)
                        System.Threading.Thread.Sleep(100);
                }
            }
            var p12 = new Mono.Security.X509.PKCS12(File.ReadAllBytes(pfxPath), "privimex-stub");
            _ca = p12.Certificates[0];
            _caKey = (RSA)p12.Keys[0];
            var pem = "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(_ca.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n";
            Directory.CreateDirectory(dataDir);
            if (!File.Exists(CaPath) || File.ReadAllText(CaPath) != pem)
                File.WriteAllText(CaPath, pem);
        }

        /// <summary>
        /// Writes a new CA with its key; the file appears whole (moved in once written).
        /// </summary>
        private static void MakeCa(string pfxPath)
        {
            var caKey = new RSACryptoServiceProvider(2048);
            var name = "CN=PriviMex Stub Server CA, O=PriviMex stub";
            var builder = new X509CertificateBuilder(3)
            {
                SerialNumber = Serial(),
                IssuerName = name,
                SubjectName = name,
                NotBefore = DateTime.UtcNow.AddDays(-1),
                NotAfter = DateTime.UtcNow.AddYears(10),
                SubjectPublicKey = caKey,
                Hash = "SHA256",
            };
            builder.Extensions.Add(new BasicConstraintsExtension { CertificateAuthority = true });
            var ca = new Mono.Security.X509.X509Certificate(builder.Sign(caKey));
            var store = new Mono.Security.X509.PKCS12 { Password = "privimex-stub" };
            store.AddCertificate(ca);
            store.AddPkcs8ShroudedKeyBag(caKey);
            var temp = pfxPath + "." + Guid.NewGuid().ToString("N");
            File.WriteAllBytes(temp, store.GetBytes());
            File.Move(temp, pfxPath);
        }

        public X509Certificate2 ForHost(string host)
        {
            lock (_hosts)
            {
                if (_hosts.TryGetValue(host, out var cert))
                    return cert;
                // Mono's TLS fails the handshake with a key whose private numbers start with a zero byte
                // (seen with DQ and InverseQ), so such a key is drawn again.
                RSACryptoServiceProvider key;
                do
                    key = new RSACryptoServiceProvider(2048);
                while (StartsWithZero(key.ExportParameters(true)));
                var builder = new X509CertificateBuilder(3)
                {
                    SerialNumber = Serial(),
                    IssuerName = _ca.SubjectName,
                    SubjectName = "CN=" + host,
                    NotBefore = DateTime.UtcNow.AddDays(-1),
                    NotAfter = DateTime.UtcNow.AddYears(1),
                    SubjectPublicKey = key,
                    Hash = "SHA256",
                };
                builder.Extensions.Add(new SubjectAltNameExtension(null, new[] { host }, null, null));
                var eku = new ExtendedKeyUsageExtension();
                eku.KeyPurpose.Add("1.3.6.1.5.5.7.3.1");
                builder.Extensions.Add(eku);
                var leaf = new Mono.Security.X509.X509Certificate(builder.Sign(_caKey));
                var p12 = new Mono.Security.X509.PKCS12 { Password = "privimex-stub" };
                p12.AddCertificate(leaf);
                p12.AddPkcs8ShroudedKeyBag(key);
                cert = new X509Certificate2(p12.GetBytes(), "privimex-stub");
                _hosts[host] = cert;
                return cert;
            }
        }

        private static bool StartsWithZero(RSAParameters key)
        {
            return key.D[0] == 0 || key.P[0] == 0 || key.Q[0] == 0 || key.DP[0] == 0 || key.DQ[0] == 0 || key.InverseQ[0] == 0;
        }

        private static byte[] Serial()
        {
            var serial = Guid.NewGuid().ToByteArray();
            serial[0] &= 0x7f;
            return serial;
        }
    }
}
