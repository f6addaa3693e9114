using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using DrateNixService;
using ODataStandIn;
using RaldeNor;
using Xunit;

namespace BackEnd.Tests.MetConnect
{
    /// <summary>RaldeNor.Extensions against the DrateNix.svc stand-in on loopback.</summary>
    public class DrateNixTests : IDisposable
    {
        private readonly DrateNixServer _server;
        private readonly dratenixEntities _container;
        /// <summary>
        /// Key of the first seeded detail; the tests look it up by this key and reuse it to cause a
        /// duplicate.
        /// </summary>
        private readonly Guid _first = Guid.NewGuid();

        public DrateNixTests()
        {
            // FreePort supplies the port so that servers started for different tests don't
            // collide.
            _server = new DrateNixServer($"http://127.0.0.1:{StandInServer.FreePort()}/");
            // The apostrophe in this workstation name tests how string literals are quoted in the
            // request.
            _server.Store.Add("LicenseDetails", Detail(_first, "WS'1"));
            _server.Store.Add("LicenseDetails", Detail(Guid.NewGuid(), "WS2"));
            _server.Start();
            _container = new dratenixEntities(new Uri(_server.ServiceUrl));
        }

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// Builds a licence detail in which only the key and the workstation name vary; every other
        /// field has the same value in both seeded rows.
        /// </summary>
        private static LicenseDetail Detail(Guid id, string workstation) =>
            LicenseDetail.CreateLicenseDetail(id, Guid.NewGuid(), workstation, "MET/CAL", "Runtime", DateTime.UtcNow, "LICENSE_IN_USE",
                -1, 0, 0, 0, Guid.Empty, Guid.Empty, DateTime.UtcNow, Guid.Empty, Guid.Empty, DateTime.UtcNow, DateTime.UtcNow, 1);

        /// <summary>
        /// The Required attribute makes a model with a null cWorkstation fail validation.
        /// </summary>
        private class WorkstationModel
        {
            [Required]
            public string cWorkstation { get; set; }
        }

        [Fact]
        public async Task QueryWithOptionsAndCallsWithSingleAndManyResults()
        {
            // GET: the string option is sent as a quoted literal with its quote doubled.
            var (listResponse, list) = await _container.CallFunctionWithMultipleResultAsync<LicenseDetail>("LicenseDetail", "List", HttpMethod.GET, ("cWorkstation", "WS'1"));
            // The error message becomes the failure text if the call went wrong.
            Assert.True(listResponse.ErrorCode == null, listResponse.ErrorMessage);
            // Only the row whose workstation matches exactly, apostrophe included, comes back.
            Assert.Equal(_first, Assert.Single(list).nLicenseDetailUID);

            // POST with body parameters: one result, then many.
            var (single, detail) = await _container.CallFunctionWithSingleResultAsync<LicenseDetail>("LicenseDetail", "Get", HttpMethod.POST, ("nLicenseDetailUID", (object)_first));
            Assert.Null(single.ErrorCode);
            Assert.True(detail != null, single.ErrorMessage);
            Assert.Equal("WS'1", detail.cWorkstation);
            var (many, details) = await _container.CallFunctionWithMultipleResultAsync<LicenseDetail>("LicenseDetail", "List", HttpMethod.POST, ("cApplication", (object)"MET/CAL"));
            // Both seeded rows share the application name, so both are returned.
            Assert.Equal(2, details.Count());

            // The parameters of a call do not leak into the next call on the same container.
            Assert.Empty(_container.OperationParameters);
            // With no parameters Count sees the whole store and returns 2, which it could not do
            // if an earlier filter were still attached.
            var (count, n) = await _container.CallFunctionWithSingleResultAsync<int>("LicenseDetail", "Count", HttpMethod.POST, new (string, object)[0]);
            Assert.Equal(2, n);
        }

        [Fact]
        public async Task FailuresAnswerWithTheStandardResponse()
        {
            // A model that fails validation is answered locally, without calling the service.
            var invalid = await _container.CallOdataMethodWithVoidResultAsync("LicenseDetail", "Add", new WorkstationModel());
            // The error code and message come from the local validation, and the message names the
            // missing property.
            Assert.Equal("Validation", invalid.ErrorCode);
            Assert.Contains("cWorkstation", invalid.ErrorMessage);

            // The service's OData error document becomes the response's code and message.
            var duplicate = await _container.CallOdataMethodWithVoidResultAsync("LicenseDetail", "Add", Detail(_first, "WS3"), false, true);
            // Adding a detail with the first row's key again is rejected, and the message names
            // that key.
            Assert.True("Duplicate" == duplicate.ErrorCode, duplicate.ErrorMessage);
            Assert.Contains(_first.ToString(), duplicate.ErrorMessage);

            // A function the service doesn't know gives NotFound and a null result.
            var (unknown, none) = await _container.CallFunctionWithSingleResultAsync<LicenseDetail>("LicenseDetail", "Nothing", HttpMethod.GET, new (string, object)[0]);
            Assert.Equal("NotFound", unknown.ErrorCode);
            Assert.Null(none);
        }
    }
}
