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
    /// Makes the CA at first start (ca.crt in PEM for cert-sync, ca.pfx with its key) and signs host
    /// certificates with it on demand. Nothing is trusted until the start script runs cert-sync on ca.crt.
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
            var pfxPath = Path.Combine(dataDir, "ca.pfx");
            if (File.Exists(pfxPath) && File.Exists(CaPath))
            {
                var p12 = new Mono.Security.X509.PKCS12(File.ReadAllBytes(pfxPath), "privimex-stub");
                _ca = p12.Certificates[0];
                _caKey = (RSA)p12.Keys[0];
                return;
            }
            _caKey = new RSACryptoServiceProvider(2048);
            var builder = new X509CertificateBuilder(3)
            {
                SerialNumber = Serial(),
                IssuerName = "CN=PriviMex Stub Server CA, O=PriviMex stub",
                SubjectName = "CN=PriviMex Stub Server CA, O=PriviMex stub",
                NotBefore = DateTime.UtcNow.AddDays(-1),
                NotAfter = DateTime.UtcNow.AddYears(10),
                SubjectPublicKey = _caKey,
                Hash = "SHA256",
            };
            builder.Extensions.Add(new BasicConstraintsExtension { CertificateAuthority = true });
            _ca = new Mono.Security.X509.X509Certificate(builder.Sign(_caKey));
            var store = new Mono.Security.X509.PKCS12 { Password = "privimex-stub" };
            store.AddCertificate(_ca);
            store.AddPkcs8ShroudedKeyBag(_caKey);
            Directory.CreateDirectory(dataDir);
            File.WriteAllBytes(pfxPath, store.GetBytes());
            File.WriteAllText(CaPath, "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(_ca.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
        }

        public X509Certificate2 ForHost(string host)
        {
            lock (_hosts)
            {
                if (_hosts.TryGetValue(host, out var cert))
                    return cert;
                var key = new RSACryptoServiceProvider(2048);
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

        private static byte[] Serial()
        {
            var serial = Guid.NewGuid().ToByteArray();
            serial[0] &= 0x7f;
            return serial;
        }
    }
}
