/*
 * Wraps a JSON web service behind a static entry point: SngpcApi holds one ProductsChannel, built
 * by its static constructor and exposed through Products. ChannelBase owns the RestClient, the
 * cached auth key and JSON deserialization. Subclasses build calls with CreateRequest, which reads
 * AuthKey; on first use this posts the customer and license ids to Passport/Auth before the real
 * request is sent. ProductsChannel posts a collection of MedicineInfo items and returns the
 * deserialized Result. Because the channel is static, every caller shares one client and one
 * cached key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using RestSharp;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Caldazo.CheckMedicineInfos;
using Caldazo.Sngpc.App.Validation;

namespace Caldazo.Sngpc.App.Domain.API
{
    public class SngpcApi
    {
        private static readonly ProductsChannel _products;

        static SngpcApi()
        {
            _products = new ProductsChannel();
        }

        public static ProductsChannel Products
        {
            get { return _products; }
        }

        public class ChannelBase
        {
            private readonly RestClient _client;
            private string _authKey;
            private readonly JsonSerializer _serializer = new JsonSerializer();

            #region Constants

            private const string ApiAddr = "https://sngpc-service.example/ws/sngpc/";

            #endregion

            #region Constructor

            public ChannelBase()
            {
                _client = new RestClient(new Uri(ApiAddr));
            }

            #endregion

            #region Properties

            public RestClient Client
            {
                get { return _client; }
            }

            public string AuthKey
            {
                get
                {
                    // A key is fetched only when none is cached. Since IsAuthKeyExpired returns
                    // false, the first key obtained is reused for the channel's lifetime.
                    if (_authKey == null || IsAuthKeyExpired())
                    {
                        _authKey = RequestAuthKey();
                    }

                    return _authKey;
                }
            }

            protected T DeserializeResponse<T>(IRestResponse<T> restResponse)
            {
                // Parses the raw Content string with this channel's own JsonSerializer rather than
                // using any typed data RestSharp may have filled.
                return _serializer.Deserialize<T>(new JsonTextReader(new StringReader(restResponse.Content)));
            }

            #endregion

            #region Requests

            internal class AuthReq
            {
                public class Request
                {
                    public Request(long customerId, long licenseId)
                    {
                        Cid = customerId;
                        Lid = licenseId;
                    }

                    public long Cid { get; private set; }
                    public long Lid { get; private set; }
                }

                public class Response
                {
                    public bool Success { get; set; }
                    public string AuthKey { get; set; }
                }
            }

            protected RestRequest CreateRequest(string resource, Method method = Method.GET)
            {
                var r = new RestRequest(resource);
                // Fills the {auth} placeholder in the resource path. Reading AuthKey here may
                // itself trigger the authentication POST first.
                r.AddParameter("auth", AuthKey, ParameterType.UrlSegment);
                r.Method = method;
                return r;
            }

            private string RequestAuthKey()
            {
                // Built directly rather than through CreateRequest, because CreateRequest reads
                // AuthKey and would call back into this method.
                var r = new RestRequest("Passport/Auth");
                r.Method = Method.POST;
                r.AddJsonBody(new AuthReq.Request(CustomerId, LicenseId));

                var response = Client.Execute<AuthReq.Response>(r);
                var restr = DeserializeResponse(response);

                // A reply with Success false aborts with an exception, whose Portuguese message
                // says authentication with the server failed.
                if (!restr.Success)
                {
                    throw new InvalidOperationException("Não foi possível autenticar com o servidor");
                }

                return restr.AuthKey;
            }

            #endregion

            #region Common

            public long CustomerId
            {
                get
                {
                    // Read from Validator on every access, so authentication sends whatever values
                    // it holds at that moment.
                    return Validator.Instance.CustomerID;
                }
            }

            public long LicenseId
            {
                get
                {
                    return Validator.Instance.LicenseID;
                }
            }

            private bool IsAuthKeyExpired()
            {
                return false;
            }

            #endregion
        }

        public class ProductsChannel : ChannelBase
        {
            public Result CheckMedicineInfos(IEnumerable<MedicineInfo> medicines)
            {
                var r = CreateRequest("Products/CheckMedicineInfos?auth={auth}", Method.POST);
                // The whole collection is sent as one JSON array in the request body.
                r.AddJsonBody(medicines);
                
                var response = Client.Execute<Result>(r);
                return DeserializeResponse(response);
            }
        }
    }
}
