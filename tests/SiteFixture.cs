/*
 * Runs the site once for every test class in the "Site" collection. The constructor launches
 * start.sh from the nearest ancestor folder holding it and polls BaseUrl until a GET succeeds.
 * Dispose stops the started processes after the collection ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Xunit;

namespace OrderEntryTests
{
    /// <summary>
    /// Starts the site the README's way (start.sh) on ports of its own, waits for the form, and stops the
    /// processes it started: start.sh's children, fastcgi-mono-server4 and nginx.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public const string BaseUrl = "http://127.0.0.1:18080/OrderEntry.aspx";
        private readonly Process objSite;

        public SiteFixture()
        {
            string strRoot = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up one directory at a time from the test output folder.
            while (!File.Exists(Path.Combine(strRoot, "start.sh")))
                strRoot = Path.GetDirectoryName(strRoot.TrimEnd('/'));

            ProcessStartInfo objStart = new ProcessStartInfo("bash", "start.sh");
            objStart.WorkingDirectory = strRoot;
            objStart.UseShellExecute = false;
            // PORT must match the port in BaseUrl.
            objStart.EnvironmentVariables["PORT"] = "18080";
            objStart.EnvironmentVariables["FCGI_PORT"] = "19000";
            objSite = Process.Start(objStart);

            DateTime dtDeadline = DateTime.Now.AddMinutes(3);
            while (true)
            {
                try
                {
                    // Any exception, such as a refused connection or an error status, means the
                    // site is not ready yet. Polling repeats every second for up to three minutes.
                    new SiteClient("").Get("");
                    return;
                }
                catch (Exception)
                {
                    if (DateTime.Now > dtDeadline)
                    {
                        // The constructor is throwing, so xUnit never receives a fixture to
                        // dispose; the processes are stopped here before rethrowing.
                        Dispose();
                        throw;
                    }
                    Thread.Sleep(1000);
                }
            }
        }

        public void Dispose()
        {
            // Terminates the bash process's children, then waits up to ten seconds for bash itself
            // to exit.
            Process.Start("pkill", "-TERM -P " + objSite.Id).WaitForExit();
            objSite.WaitForExit(10000);
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
