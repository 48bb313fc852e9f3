// Stand-in for Twitch's chat server (IRC over TLS), used for local runs and tests.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Listens on 127.0.0.1 with a fresh self-signed certificate, answers the few IRC commands the game
/// sends and turns lines typed on standard input into chat messages.
/// </summary>
public static class ChatServer
{
    class Client
    {
        public StreamWriter writer;
        public string nick = "*";
        public string channel; // null until the client has joined a channel
    }

    // Used as a set; enumerating it is safe while client tasks add and remove entries.
    static readonly ConcurrentDictionary<Client, bool> clients = new ConcurrentDictionary<Client, bool>();

    public static int Main(string[] args)
    {
        int port = 6697;
        string certOut = "chatserver-cert.pem";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
            {
                i++;
            }
            else if (args[i] == "--cert-out" && i + 1 < args.Length)
            {
                certOut = args[++i];
            }
            else
            {
                Console.Error.WriteLine("usage: ChatServer [--port N] [--cert-out PATH]");
                return 2;
            }
        }

        X509Certificate2 certificate = CreateCertificate();
        string certPath = Path.GetFullPath(certOut);
        File.WriteAllText(certPath, certificate.ExportCertificatePem() + "\n");

        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + port + ", certificate at " + certPath);

        Task.Run(() => AcceptClients(listener, certificate));
        ReadConsole();
        // The end of standard input does not end the program; SIGTERM or Ctrl+C does, through the
        // runtime's default signal handling.
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    // Self-signed for localhost and 127.0.0.1 and marked as a CA, so it can be its own trust anchor.
    static X509Certificate2 CreateCertificate()
    {
        using RSA rsa = RSA.Create(2048);
        CertificateRequest request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("localhost");
        names.AddIpAddress(IPAddress.Loopback);
        request.CertificateExtensions.Add(names.Build());
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        request.CertificateExtensions.Add(new X509KeyUsageExtension(
            X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.KeyCertSign, true));
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(
            new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));

        DateTimeOffset now = DateTimeOffset.UtcNow;
        using X509Certificate2 created = request.CreateSelfSigned(now.AddMinutes(-5), now.AddDays(30));
        // Re-imported with its key as PKCS12: Windows' SslStream cannot use the ephemeral key of a
        // freshly made certificate, and elsewhere this does no harm.
        return X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null);
    }

    static async Task AcceptClients(TcpListener listener, X509Certificate2 certificate)
    {
        while (true)
        {
            TcpClient tcp = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => Serve(tcp, certificate));
        }
    }

    static async Task Serve(TcpClient tcp, X509Certificate2 certificate)
    {
        Client client = new Client();
        try
        {
            SslStream ssl = new SslStream(tcp.GetStream(), false);
            await ssl.AuthenticateAsServerAsync(certificate, false, false);
            client.writer = new StreamWriter(ssl, new UTF8Encoding(false));
            client.writer.NewLine = "\r\n";
            StreamReader reader = new StreamReader(ssl, new UTF8Encoding(false));
            clients[client] = true;

            string line;
            while ((line = await reader.ReadLineAsync()) != null)
            {
                HandleLine(client, line);
            }
        }
        catch (Exception e) when (e is IOException || e is AuthenticationException || e is SocketException)
        {
            Console.Error.WriteLine("client " + client.nick + ": " + e.Message);
        }
        finally
        {
            clients.TryRemove(client, out _);
            tcp.Close();
        }
    }

    static void HandleLine(Client client, string line)
    {
        string[] parts = line.Split(' ', 2);
        string command = parts[0].ToUpperInvariant();
        string argument = parts.Length > 1 ? parts[1].Trim() : "";

        // PASS is accepted without a reply; the welcome follows NICK.
        if (command == "NICK")
        {
            client.nick = argument.ToLowerInvariant();
            Send(client, ":tmi.twitch.tv 001 " + client.nick + " :Welcome, GLHF!");
        }
        else if (command == "JOIN")
        {
            client.channel = argument;
            Send(client, Prefix(client.nick) + " JOIN " + argument);
        }
        else if (command == "PART")
        {
            client.channel = null;
            Send(client, Prefix(client.nick) + " PART " + argument);
        }
        else if (command == "PING")
        {
            Send(client, "PONG :tmi.twitch.tv");
        }
        else if (command == "PRIVMSG")
        {
            string[] target = argument.Split(" :", 2);
            Console.WriteLine(client.nick + " -> " + target[0] + ": " + (target.Length > 1 ? target[1] : ""));
        }
    }

    /// <summary>
    /// Reads "user: message", "ping" or "part" lines until standard input ends.
    /// </summary>
    static void ReadConsole()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            int colon = line.IndexOf(':');
            string user = colon > 0 ? line.Substring(0, colon).Trim() : "";
            if (line != "ping" && line != "part" && (user == "" || user.Contains(' ')))
            {
                Console.Error.WriteLine("expected 'user: message', 'ping' or 'part'");
                continue;
            }

            int sent = 0;
            foreach (Client client in clients.Keys)
            {
                string channel = client.channel;
                if (line == "ping")
                {
                    Send(client, "PING :tmi.twitch.tv");
                    sent++;
                }
                else if (channel != null && line == "part")
                {
                    client.channel = null;
                    Send(client, Prefix(client.nick) + " PART " + channel);
                    sent++;
                }
                else if (channel != null)
                {
                    Send(client, Prefix(user) + " PRIVMSG " + channel + " :" + line.Substring(colon + 1).Trim());
                    sent++;
                }
            }
            if (sent == 0)
            {
                Console.Error.WriteLine("no client to send to; line dropped");
            }
        }
    }

    static string Prefix(string nick)
    {
        return ":" + nick + "!" + nick + "@" + nick + ".tmi.twitch.tv";
    }

    /// <summary>
    /// Writes one CRLF-terminated line; the lock keeps the console thread and the client's own task
    /// from interleaving writes.
    /// </summary>
    static void Send(Client client, string line)
    {
        lock (client)
        {
            try
            {
                client.writer.WriteLine(line);
                client.writer.Flush();
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Console.Error.WriteLine("client " + client.nick + ": " + e.Message);
            }
        }
    }
}
