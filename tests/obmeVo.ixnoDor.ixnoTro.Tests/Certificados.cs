using System;
using System.Diagnostics;
using System.IO;

namespace CertificateTools.Tests
{
    // Certificates made at test time with openssl, in a folder of their own that also serves as
    // HOME, so the Mono certificate store the programs use is this folder's.
    public static class Certificados
    {
        public const string Senha = "1234";
        public const string Cnpj = "11222333000181";
        public static readonly string Pasta = Path.Combine(Path.GetTempPath(), "certtools-" + Guid.NewGuid().ToString("N"));

        // e-CNPJ style A1: CNPJ in the subject and in the ICP-Brasil otherName, key usages.
        public static readonly string Pfx = Criar();

        static string Criar()
        {
            Directory.CreateDirectory(Pasta);
            File.WriteAllText(Path.Combine(Pasta, "ecnpj.ext"), "subjectAltName=otherName:2.16.76.1.3.3;OCT:" + Cnpj
                + "\nkeyUsage=digitalSignature,keyEncipherment\nextendedKeyUsage=clientAuth\n");
            File.WriteAllText(Path.Combine(Pasta, "srv.ext"), "subjectAltName=DNS:localhost\n");
            Openssl("req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 2 -subj /CN=AC-Teste");
            Openssl("req -newkey rsa:2048 -nodes -keyout srv.key -out srv.csr -subj /CN=localhost");
            Openssl("x509 -req -in srv.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out srv.crt -days 2 -extfile srv.ext");
            // cliente.pfx goes into Mono's store (obmeVoTests): its key is drawn again until the store keeps it.
            do
            {
                Openssl("req -newkey rsa:2048 -nodes -keyout cli.key -out cli.csr -subj \"/C=BR/O=ICP-Brasil/OU=Certificado PJ A1/CN=EMPRESA TESTE LTDA:" + Cnpj + "\"");
                Openssl("x509 -req -in cli.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out ecnpj.crt -days 2 -extfile ecnpj.ext");
                // Mono's HttpClient offers only a client certificate without extensions (README).
                Openssl("x509 -req -in cli.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out cliente.crt -days 2");
                // Mono 6.8 reads PKCS#12 with the older 3DES/SHA-1 protection only.
                foreach (var (crt, chave, saida, senha) in new[] { ("ecnpj.crt", "cli.key", "ecnpj.pfx", Senha), ("cliente.crt", "cli.key", "cliente.pfx", Senha), ("srv.crt", "srv.key", "srv.pfx", "srv") })
                    Openssl($"pkcs12 -export -in {crt} -inkey {chave} -out {saida} -passout pass:{senha} -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            } while (!TestSupport.MonoStore.KeepsKey(Path.Combine(Pasta, "cliente.pfx"), Senha));
            return Path.Combine(Pasta, "ecnpj.pfx");
        }

        static void Openssl(string args)
        {
            var r = Executar("openssl", args, Pasta);
            if (r.Codigo != 0) throw new Exception("openssl " + args + ": " + r.Saida);
        }

        public static (int Codigo, string Saida) Executar(string programa, string args, string pasta)
        {
            var p = Iniciar(programa, args, pasta);
            string saida = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return (p.ExitCode, saida);
        }

        // Runs a program of this output folder with mono, as the README says.
        public static (int Codigo, string Saida) Mono(string exe, string args, string pasta)
            => Executar("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + " " + args, pasta);

        public static Process Iniciar(string programa, string args, string pasta)
        {
            var psi = new ProcessStartInfo(programa, args) { WorkingDirectory = pasta, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables["HOME"] = Pasta;
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Pasta, ".config");
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }
    }
}
