// Stand-in for the health service's certificate web service, which can't be had here: the four
// endpoints that the app calls, over the people and certificates in personas.json. Each request
// is a GET whose JSON rides in the header "request".
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using QRCoder;

public record Certificado(string boton, string descripcion, string identificador, bool disponible, string tipoInforme);

public record Persona(string dni, string telefono, string numExpediente, string pin, List<Certificado> regional, List<Certificado> ministerio);

public class CertificateServer
{
    public const string BasePath = "/aplicaciones/scs/estadoinmunizacioncovid/";

    readonly List<Persona> _personas;
    readonly ConcurrentDictionary<string, string> _sessions = new ConcurrentDictionary<string, string>();
    readonly HttpListener _listener = new HttpListener();

    public CertificateServer(string dataFile)
    {
        _personas = JsonSerializer.Deserialize<List<Persona>>(File.ReadAllText(dataFile));
    }

    /// <summary>
    /// dotnet run --project stubs/Server -- PORT
    /// </summary>
    public static void Main(string[] args)
    {
        new CertificateServer(Path.Combine(AppContext.BaseDirectory, "personas.json")).Start(int.Parse(args[0]));
        Console.WriteLine($"Listening on http://127.0.0.1:{args[0]}{BasePath}");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start(int port)
    {
        _listener.Prefixes.Add($"http://127.0.0.1:{port}{BasePath}");
        _listener.Start();
        Task.Run(async () =>
        {
            while (_listener.IsListening)
                Handle(await _listener.GetContextAsync());
        });
    }

    void Handle(HttpListenerContext context)
    {
        var request = JsonNode.Parse(context.Request.Headers["request"] ?? "{}");
        var (status, type, body) = context.Request.Url.AbsolutePath.Substring(BasePath.Length) switch
        {
            "validarIdentidad" => Json(ValidarIdentidad(request)),
            "validarPin" => Json(ValidarPin(request)),
            "getInforme" => GetInforme(request),
            "logOut" => Json(LogOut(request)),
            _ => (404, "text/plain", Array.Empty<byte>())
        };
        context.Response.StatusCode = status;
        context.Response.ContentType = type;
        context.Response.OutputStream.Write(body);
        context.Response.Close();
    }

    object ValidarIdentidad(JsonNode request)
    {
        var persona = _personas.Find(p => p.dni == (string)request["DNI"] && p.telefono == (string)request["telefono"]);
        if (persona == null)
            return Error("01", "Los datos introducidos no corresponden a ninguna persona registrada.");
        return new { resultado = true, informacion = new { persona.numExpediente } };
    }

    /// <summary>
    /// Without a token the PIN opens a new session; with one, it must be that record's live
    /// session. Either way the answer holds the certificates of the source asked.
    /// </summary>
    object ValidarPin(JsonNode request)
    {
        var persona = Find((string)request["nExpediente"]);
        var token = (string)request["token"];
        if (string.IsNullOrEmpty(token))
        {
            if (persona == null || persona.pin != (string)request["pin"])
                return Error("02", "El código SMS no es correcto.");
            token = Guid.NewGuid().ToString("N");
            _sessions[token] = persona.numExpediente;
        }
        else if (!IsLive(token, persona))
            return Error("03", "La sesión ha caducado. Vuelva a identificarse.");
        return new { resultado = true, datos = new { token, certificados = (bool)request["localizacion"] ? persona.ministerio : persona.regional } };
    }

    (int, string, byte[]) GetInforme(JsonNode request)
    {
        var persona = Find((string)request["numExpediente"]);
        var certificado = IsLive((string)request["tokenUser"], persona)
            ? persona.regional.Concat(persona.ministerio).FirstOrDefault(c => c.identificador == (string)request["identificador"] && c.disponible)
            : null;
        if ((string)request["tipoDocumento"] == "pdf")
            return certificado == null ? (404, "text/plain", Array.Empty<byte>()) : (200, "application/pdf", Pdf(persona, certificado));
        if (certificado == null)
            return Json(Error("04", "El certificado no está disponible."));
        var qr = PngByteQRCodeHelper.GetQRCode(certificado.identificador, QRCodeGenerator.ECCLevel.M, 10);
        return Json(new { datos = new { qr = Convert.ToBase64String(qr) } });
    }

    object LogOut(JsonNode request)
    {
        _sessions.TryRemove((string)request["tokenUser"] ?? "", out _);
        return new { resultado = true };
    }

    Persona Find(string numExpediente) => _personas.Find(p => p.numExpediente == numExpediente);

    bool IsLive(string token, Persona persona) =>
        persona != null && token != null && _sessions.TryGetValue(token, out var numExpediente) && numExpediente == persona.numExpediente;

    static object Error(string codigo, string descripcion) => new { resultado = false, error = new { codigo, descripcion } };

    static (int, string, byte[]) Json(object value) => (200, "application/json", JsonSerializer.SerializeToUtf8Bytes(value));

    /// <summary>
    /// A one-page PDF that names the record and the certificate.
    /// </summary>
    static byte[] Pdf(Persona persona, Certificado certificado)
    {
        var lines = new[] { certificado.boton, "Expediente: " + persona.numExpediente, "Certificado: " + certificado.identificador, certificado.descripcion };
        var text = string.Concat(lines.Select((line, i) =>
            $"BT /F1 14 Tf 50 {780 - 24 * i} Td ({line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")}) Tj ET\n"));
        var objects = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
            $"<< /Length {text.Length} >>\nstream\n{text}endstream",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
        };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets)
            pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }
}
