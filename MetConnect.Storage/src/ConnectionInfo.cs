using System;

namespace MetConnect.Storage
{
    /// <summary>The application a MetConnect session was opened for; recorded with its licence.</summary>
    public enum MetcalApplication
    {
        Runtime,
        Editor
    }

    /// <summary>The signed-in session of a ConMetcalStorage: user, workstation and the licence it holds.</summary>
    public class ConnectionInfo
    {
        public Guid LicenceId { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public MetcalApplication Application { get; set; }
        public string Workstation { get; set; }
        public DateTime LoginTimeUtc { get; set; }

        /// <summary>Forgets the session.</summary>
        public void Reset()
        {
            LicenceId = Guid.Empty;
            UserId = Guid.Empty;
            UserName = null;
            Application = MetcalApplication.Runtime;
            Workstation = null;
            LoginTimeUtc = DateTime.MinValue;
        }
    }
}
