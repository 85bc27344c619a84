// Stand-in for the game server, the ad server and the image hosts: one Kestrel app that answers any host name reaching it
// through the HTTP proxy setting, matching on path and query only.
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class ServerApp
    {
        public const string DefaultUrl = "http://127.0.0.1:8085";

        public static WebApplication Build(string[] args, ServerState state = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls(DefaultUrl);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            state ??= ServerState.FromSeed(builder.Configuration["seed"]);
            builder.Services.AddSingleton(state);
            var app = builder.Build();
            app.Run(ctx => Handle(ctx, state));
            return app;
        }

        static async Task Handle(HttpContext ctx, ServerState state)
        {
            string path = ctx.Request.Path.Value ?? "";
            string lower = path.ToLowerInvariant();
            // Any path ending in .png, .jpg or .jpeg gets the same blank image, labelled image/png
            // whatever the extension, where a real image host returns the file asked for.
            if (lower.EndsWith(".png") || lower.EndsWith(".jpg") || lower.EndsWith(".jpeg"))
            {
                ctx.Response.ContentType = "image/png";
                await ctx.Response.Body.WriteAsync(BlankPng);
                return;
            }
            var p = new Dictionary<string, string>();
            foreach (var kv in ctx.Request.Query) p[kv.Key] = kv.Value.ToString();
            if (ctx.Request.HasFormContentType)
                foreach (var kv in await ctx.Request.ReadFormAsync()) p[kv.Key] = kv.Value.ToString();
            p.TryGetValue("t", out var command);
            JsonNode answer;
            if (lower.EndsWith("/exception.php")) answer = state.ReportException(p);
            else if (lower.Contains("/asset_bundles/")) answer = state.AssetBundle(path.Substring(path.LastIndexOf('/') + 1));
            else if (lower.EndsWith("/api.php")) answer = lower.Contains("/appservice/") ? state.HandleAds(command, p) : state.Handle(command, p);
            else { ctx.Response.StatusCode = 404; return; }
            ctx.Response.ContentType = "application/json";
            await ctx.Response.WriteAsync(answer?.ToJsonString() ?? "{}");
        }

        public static readonly byte[] BlankPng = MakeBlankPng();

        static byte[] MakeBlankPng()
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            Chunk(ms, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0 });
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) z.Write(new byte[] { 0, 0, 0, 0, 0 });
            Chunk(ms, "IDAT", raw.ToArray());
            Chunk(ms, "IEND", Array.Empty<byte>());
            return ms.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            WriteBE(s, (uint)data.Length);
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            WriteBE(s, ~crc);
        }

        static void WriteBE(Stream s, uint v) => s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
    }

    public class ServerError : Exception { public ServerError(string m) : base(m) { } }
}
