// Stand-in for the web reverse geocoder (not reached): a loopback HTTP server that answers the XML
// AutoDetectCountry reads, country and state found from the latitude and longitude it is sent by a
// small table of boxes.
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;

public class GeocoderServer : IDisposable
{
    // country, state, south, north, west, east
    static readonly (string country, string state, double s, double n, double w, double e)[] boxes =
    {
        ("US", "CA", 32.5, 42.0, -124.5, -114.1),
        ("US", "NY", 40.5, 45.0, -79.8, -71.8),
        ("VN", "HN", 20.5, 21.4, 105.3, 106.0),
        ("VN", "SG", 10.3, 11.2, 106.3, 107.0),
        ("BR", "SP", -25.3, -19.8, -53.1, -44.2),
        ("GB", "ENG", 50.0, 55.8, -5.7, 1.8),
        ("DE", "BE", 52.3, 52.7, 13.1, 13.8),
        ("JP", "13", 35.5, 35.9, 139.3, 139.9),
    };

    readonly HttpListener listener = new HttpListener();
    public int port { get; }

    public GeocoderServer(int port)
    {
        this.port = port;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request.QueryString["latlng"]));
            context.Response.ContentType = "text/xml";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public static string Answer(string latlng)
    {
        string[] parts = (latlng ?? "").Split(',');
        if (parts.Length != 2
            || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
            || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lng))
            return "<GeocodeResponse><status>INVALID_REQUEST</status></GeocodeResponse>";
        // A point outside these eight boxes gives ZERO_RESULTS, whereas the web reverse geocoder
        // finds an address nearly anywhere, and a match here carries only the state and country
        // components, without the full component list or formatted address the web service
        // returns.
        foreach (var box in boxes)
            if (lat >= box.s && lat <= box.n && lng >= box.w && lng <= box.e)
                return "<GeocodeResponse><status>OK</status><result>"
                    + "<address_component><short_name>" + box.state + "</short_name><type>administrative_area_level_1</type><type>political</type></address_component>"
                    + "<address_component><short_name>" + box.country + "</short_name><type>country</type><type>political</type></address_component>"
                    + "</result></GeocodeResponse>";
        return "<GeocodeResponse><status>ZERO_RESULTS</status></GeocodeResponse>";
    }

    public void Dispose() => listener.Close();
}
