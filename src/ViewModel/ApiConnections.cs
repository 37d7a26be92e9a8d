/*
 * Keeps the app's shared connection to the inventory web API: one static HttpClient plus static
 * fields that hold the last result of each request, a set of "request finalized" flags and the
 * last error text. Almost every method builds its URI as connectionString + endpoint + id, usually
 * followed by ":" and a value from HashCreatorC.GetHashStart(). It then sends a GET or POST, turns
 * the JSON into model types with Newtonsoft or System.Net.Http.Json, and stores the result in a
 * static field. Failures are caught, written to connectionerror, and replaced by a fallback value,
 * so callers read the static fields and flags rather than handle exceptions. Some calls depend on
 * state set earlier: GetTheKlassPersonen needs myklasseTmp, GetApiKlassen reads
 * SelectedSchuljahrParameter, and SetTimeoutValue swaps the client that all later requests use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace InventoryMobil.ViewModel
{
    /// <summary>
    /// Every member is static, so all pages share one client, one error string and one copy of each
    /// cached result; a second request of the same kind overwrites what the first stored.
    /// </summary>
    public class ApiConnections
    {
        /// <summary>
        /// One handler serves every shared client; SetTimeoutValue builds new clients on it with
        /// disposeHandler false, so the clients are not the ones that dispose it.
        /// </summary>
        private static HttpClientHandler handler = new HttpClientHandler();
        /// <summary>
        /// Created by the static constructor with a 60 second timeout and replaced by
        /// SetTimeoutValue; every GET and the two Exemplar POSTs go through it, while
        /// SetApiLernmittel uses its own local client.
        /// </summary>
        private static HttpClient client;

        public static Color connectioncolor;
        /// <summary>
        /// Shared by all methods: several clear it when they start, and every catch overwrites it
        /// with the exception message, so it holds the most recent failure of any request.
        /// </summary>
        public static string connectionerror = string.Empty;

        /// <summary>
        /// Endpoint names are appended directly, so the value must end with a slash.
        /// </summary>
        public static string connectionString = "https://inventory-api.example/api/";

        private static CancellationToken myCancelationToken = new CancellationToken();

        static bool _Requestfinalized = false;

        /// <summary>
        /// Set only by CheckConnection: true after a parseable reply, false after any failure.
        /// </summary>
        public static bool ConnectionEstablished = false;
        public static string TransferStatus = string.Empty;
        public static string OtherError = string.Empty;

        public static int RequestTimeCounterParameter = 150;
        public static int ThreadSleepParameter = 50;
        /// <summary>
        /// Used as the year id in the ASVKlassen URL built by GetApiKlassen.
        /// </summary>
        public static string SelectedSchuljahrParameter = "40281693-5aeb9a7f-015a-eb9b1f47-0002";
        public static string? SelectedZugParameter = null;


        //parameters request flags
        public static bool exRueckRequestfinalized = false;
        /// <summary>
        /// Like the other ...Requestfinalized flags, this is false while its request runs and true
        /// once it has ended, whether it succeeded or failed, so a page can poll it.
        /// </summary>
        public static bool requestfinalizedBarcodeExemplarAusleihe = false;
        public static bool zugeRequestfinalized = false;

        /// <summary>
        /// Filled by GetApiZuege; it can become null if the server body is JSON null.
        /// </summary>
        public static IEnumerable<Schule>? AuswahlSchule;

        /// <summary>
        /// Overwritten with a fresh GetHashStart value by each method that appends a hash to its
        /// URL.
        /// </summary>
        public static string CryptHash = string.Empty;
        public static string CryptDivisor = string.Empty;



        /// <summary>
        /// Filled by GetApiZuegeSchuljahr, either with server data or with its one-entry fallback
        /// list.
        /// </summary>
        public static List<Schuljahr>? AuswahlSchuljahr = null;

        /// <summary>
        /// Set by both GetApiLernmittel methods; because the deserialized value is assigned
        /// directly, a JSON null body leaves it null.
        /// </summary>
        public static List<Lernmittel>? lmLernmittel = new List<Lernmittel>();
        /// <summary>
        /// Set by GetApiExemplare, which returns the same list instance it stores here.
        /// </summary>
        public static List<Exemplar> lmExemplare = new List<Exemplar>();
        private static CancellationToken lmCancelationToken = new CancellationToken();

        public static bool ApiExemplareCreateRequestfinalized = false;


        /// <summary>
        /// Replaced only when GetPicturesForLM gets a non-null picture, so after an empty ISBN or a
        /// failure it still holds the previous image.
        /// </summary>
        public static lmPicture? lmImage = null;
        /// <summary>
        /// A default CancellationToken can never be canceled, so the picture request is limited
        /// only by RestSharp's own timeout.
        /// </summary>
        private static CancellationToken pictureCancelationToken = new CancellationToken();

        public static bool lmRequestfinalizedPicture = false;



        /// <summary>
        /// Set by GetApiKlassen; an empty server list gets a placeholder entry added to it.
        /// </summary>
        public static List<ApiKlasse>? apiKlassen = null;
        private static CancellationToken klassenCancelationToken = new CancellationToken();

        public static bool klassenRequestfinalized = false;


        //personen
        public static List<MauiPerson>? myPersonenKlasse = null;
        /// <summary>
        /// Must be assigned before GetTheKlassPersonen is called, because its id goes into the
        /// request URL; if it is null, the resulting NullReferenceException ends up in
        /// connectionerror.
        /// </summary>
        public static MauiKlasse? myklasseTmp = null;


        private static CancellationToken myCancelationTokenPers = new CancellationToken();

        public static bool requestfinalizedPersonenLeihe = false;


        /// <summary>
        /// Filled by GetThePersonLeihe with the loans of one person.
        /// </summary>
        public static List<Exemplar> myLeihnahmeTmp = null;


        static ApiConnections()
        {
            // Runs once before the first use of the class, so the 60 second client exists before
            // any request.
            client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(60) };
        }


        /// <summary>
        /// Takes the timeout as whole seconds in text form. "30" gives a 30 second client and true.
        /// "0", "-5" and "abc" show an alert and return false. The upper bound is int.MaxValue /
        /// 1000 = 2147483 seconds, so "2147484" is rejected.
        /// </summary>
        public static bool SetTimeoutValue(string value)
        {

            // Zero, a negative value or more seconds than the client takes count as invalid.
            if (long.TryParse(value, out long timeoutValue) && timeoutValue > 0 && timeoutValue <= int.MaxValue / 1000)
            {
                // A client's Timeout can't change once it has sent a request, so a new shared
                // client takes the timeout.
                TimeSpan timeout = TimeSpan.FromSeconds(timeoutValue);

                // Earlier requests keep the client they started with; only calls made after this
                // line use the new timeout.
                client = new HttpClient(handler, false) { Timeout = timeout };
                return true;
            }
            else
            {
                // Der Wert ist ungültig
                Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("Timeout", "Der Timeout-Wert ist ungültig.", "OK");
                return false;
            }

        }



        /// <summary>
        /// Probes the server by asking InvImage for a freshly generated divisor and checking that
        /// the reply parses as an lmPicture.
        /// </summary>
        public static async Task<bool> CheckConnection()
        {

            try
            {
                // Verbindung zum Server herstellen

                var connectionCryptDivisor = HashCreatorC.PreStartGenerateDivisor();

                // Daten vom Server anfordern
                string connectionresponse = await client.GetStringAsync(new Uri(connectionString + "InvImage/" + connectionCryptDivisor));
                // Any body that parses to a non-null lmPicture counts as a working connection; a
                // failed check clears ConnectionEstablished.
                if (JsonConvert.DeserializeObject<lmPicture>(connectionresponse) != null)
                {
                    ConnectionEstablished = true;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The message is kept and control falls through to the failure path below, which
                // clears ConnectionEstablished.
                connectionerror = ex.Message;
            }

            ConnectionEstablished = false;
            return false;
        }



        /// <summary>
        /// Loads the list of Schule entries from ASVSchulen and caches it in AuswahlSchule; this
        /// request carries no hash.
        /// </summary>
        public static async Task<IEnumerable<Schule>>? GetApiZuege()
        {

            try
            {
                connectionerror = string.Empty;
                // Lowered before the request so that pollers wait; both exit paths raise it again.
                zugeRequestfinalized = false;




                Uri apiEndpoint = new Uri(connectionString + "ASVSchulen\\");


                // Daten vom Server anfordern
                var response = client.GetStringAsync(apiEndpoint).Result;
                if (response != null)
                {
                    var data = JsonConvert.DeserializeObject<IEnumerable<Schule>>(response);
                    // Stored before the flag is raised, so a poller that sees the flag true also
                    // sees the new list.
                    AuswahlSchule = data;

                    zugeRequestfinalized = true;
                    return data;
                }




            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;

            }

            zugeRequestfinalized = true;


            // On failure callers get a one-entry list with a placeholder school instead of an
            // empty one, and AuswahlSchule keeps its previous value.
            return new List<Schule>()
            {
                new Schule() {Bezeichnung = "Testschule", SchuljahrID = "xdfgsdfgs" },};


        }




        /// <summary>
        /// Loads the school years of one school; for id "7" the request goes to connectionString +
        /// "ASVSchuljahr/7:" + the new CryptHash.
        /// </summary>
        public static async Task<IEnumerable<Schuljahr>>? GetApiZuegeSchuljahr(string id)
        {



            try
            {
                connectionerror = string.Empty;


                CryptHash = HashCreatorC.GetHashStart();

                Uri apiEndpoint = new Uri(connectionString + "ASVSchuljahr/" + id + ":" + CryptHash);


                // Daten vom Server anfordern
                var response = client.GetStringAsync(apiEndpoint).Result;
                if (response != null)
                {
                    var data = JsonConvert.DeserializeObject<IEnumerable<Schuljahr>>(response);
                    // If the body is JSON null, ToList throws; the catch records that error and
                    // the fallback list below is used instead.
                    AuswahlSchuljahr = data.ToList();

                    return data;

                }

            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;


            }

            // The fallback entry's SchuljahrId equals the default SelectedSchuljahrParameter, and
            // its label "Fehler..." marks it as an error entry in the picker.
            var returndata = new List<Schuljahr>()
            {
                new Schuljahr(){SchuljahrId = "40281693-5aeb9a7f-015a-eb9b1f47-0002", Id = "1", Bezeichnung="Fehler..."}
            };

            AuswahlSchuljahr = returndata;

            return returndata;


        }




        //Mobil to api
        public static async Task<bool> ApiExemplareCreate(string code)
        {
            // Asks the server to create Exemplar records from a scanned code; the code is appended
            // to the path without a hash, and the server's JSON bool is the result.
            try
            {
                connectionerror = string.Empty;

                ApiExemplareCreateRequestfinalized = false;
                // Lowered here and raised on both exit paths, so pollers see true after success, a
                // bad body and a failed GET alike.
                Uri apiEndpoint = new Uri(connectionString + "InvExemplareAdd\\" + code);



                var statusExemplare = client.GetStringAsync(apiEndpoint).Result;


                ApiExemplareCreateRequestfinalized = true;

                // The flag is set before parsing, so it is true even when the body is not a bool
                // and the catch returns false; a failed GET sets it below.
                return JsonConvert.DeserializeObject<bool>(statusExemplare);
            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;
            }

            ApiExemplareCreateRequestfinalized = true;
            return false;
        }




        //Mobil to api
        public static async Task<List<Exemplar>>? GetApiExemplare(string lmid)
        {
            // Loads the copies of one Lernmittel, addressed as InvExemplare\ + lmid + ":" + hash;
            // on failure it returns a new empty list and leaves lmExemplare unchanged.
            try
            {
                connectionerror = string.Empty;
                CryptHash = HashCreatorC.GetHashStart();

                Uri apiEndpoint = new Uri(connectionString + "InvExemplare\\" + lmid + ":" + CryptHash);



                var statusExemplare = client.GetStringAsync(apiEndpoint).Result;


                // One assignment both caches the list and returns the same instance.
                return lmExemplare = JsonConvert.DeserializeObject<List<Exemplar>>(statusExemplare);
            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;
            }

            return new List<Exemplar>();
        }

        /// <summary>
        /// Same request, caching and fallback as GetApiLernmittel; the difference is that it reads
        /// the reply through .Result instead of awaiting it.
        /// </summary>
        public static async Task<List<Lernmittel>> GetApiLernmittel2()
        {
            try
            {
                connectionerror = string.Empty;


                Uri apiEndpoint = new Uri(connectionString + "InvLernmittel");



                var response = client.GetStringAsync(apiEndpoint).Result;


                return lmLernmittel = JsonConvert.DeserializeObject<List<Lernmittel>>(response);
            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;
            }

            return new List<Lernmittel>();
        }

        /// <summary>
        /// Loads all Lernmittel from InvLernmittel without a hash; on failure it returns a new
        /// empty list and leaves lmLernmittel as it was.
        /// </summary>
        public static async Task<List<Lernmittel>> GetApiLernmittel()
        {

            try
            {

                connectionerror = string.Empty;

                //api call
                Uri apiEndpoint = new Uri(connectionString + "InvLernmittel");

                string? response = await client.GetStringAsync(apiEndpoint);


                return lmLernmittel = JsonConvert.DeserializeObject<List<Lernmittel>>(response);
            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;
            }
            return new List<Lernmittel>();
        }

        /// <summary>
        /// Sends a new or edited Lernmittel as JSON. Empty remark and price become empty strings
        /// and a missing cover becomes a 2-byte array, so those fields are never null in the body.
        /// The object passed in is changed in place.
        /// </summary>
        public static async Task SetApiLernmittel(Lernmittel lmNeu)
        {

            try
            {
                if (string.IsNullOrEmpty(lmNeu.bemerkung))
                {
                    lmNeu.bemerkung = string.Empty;
                }

                if (string.IsNullOrEmpty(lmNeu.preis))
                {
                    lmNeu.preis = string.Empty;
                }

                if(lmNeu.coverlernmittel == null)
                {
                    lmNeu.coverlernmittel = new byte[2];
                }



                //Send new Lernmittel to api
                TransferStatus = "Start to set";

                connectionerror = string.Empty;

                // The hash sent in the body has a "1:" prefix before the GetHashStart value.
                lmNeu.hash = "1:" + HashCreatorC.GetHashStart();

                //api call
                Uri apiEndpoint = new Uri(connectionString + "InvLernmittel");

                // This local handler and client hide the static ones, so this POST uses
                // HttpClient's default timeout and ignores SetTimeoutValue; both are disposed when
                // the method ends.
                using var handler = new HttpClientHandler();

                // Erstelle den HttpClient mit dem Handler
                using var client = new HttpClient(handler);



                var content = JsonContent.Create(lmNeu);

                // PostAsync does not throw on an error status code, so only transport failures
                // reach connectionerror, and nothing sets a finalized flag here.
                await client.PostAsync(apiEndpoint, content);


            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;

            }
        }





        /// <summary>
        /// Fetches the cover picture by ISBN through RestSharp. The image itself ends up in
        /// lmImage: the method returns null for an empty ISBN and a new empty lmPicture in every
        /// other case.
        /// </summary>
        public static async Task<lmPicture> GetPicturesForLM(Lernmittel mytmpLernmittel)
        {





            try
            {
                connectionerror = string.Empty;

                // With no ISBN no request is sent and the flag is raised at once.
                if (string.IsNullOrEmpty(mytmpLernmittel.isbn))
                {
                    lmRequestfinalizedPicture = true;
                    return null;
                }

                lmRequestfinalizedPicture = false;

                // Each call builds a new RestClient whose base URL is the full picture address, so
                // the request itself adds no path.
                var options = new RestClientOptions()
                {
                    BaseUrl = new Uri(connectionString + "InvImage/" + mytmpLernmittel.isbn)
                };


                var client = new RestClient(options);
                var request = new RestRequest();

                lmRequestfinalizedPicture = false;

                var mytmpPictures = await client.GetAsync<lmPicture>(request, pictureCancelationToken);
                if (mytmpPictures != null)
                {
                    lmImage = mytmpPictures;

                }
            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;


            }


            // Reached after both success and failure, so pollers cannot tell from the flag alone
            // whether lmImage changed.
            lmRequestfinalizedPicture = true;
            return new lmPicture();

        }


        /// <summary>
        /// Loads the classes of the school year in SelectedSchuljahrParameter. The hash and the URI
        /// are built before the try, so an exception from either leaves the method with
        /// klassenRequestfinalized still false.
        /// </summary>
        public static async Task<List<ApiKlasse>>? GetApiKlassen()
        {
            connectionerror = string.Empty;
            klassenRequestfinalized = false;

            CryptHash = HashCreatorC.GetHashStart();

            Uri apiEndpoint = new Uri(connectionString + "ASVKlassen/" + SelectedSchuljahrParameter + ":" + CryptHash);


            try
            {
                // Daten vom Server anfordern
                var response = client.GetStringAsync(apiEndpoint).Result;
                if (response != null)
                {
                    var data = JsonConvert.DeserializeObject<List<ApiKlasse>>(response);

                    apiKlassen = data;

                    // data and apiKlassen are the same list, so the placeholder is in both the
                    // cache and the returned value; a null body makes Count throw, which goes to
                    // the catch.
                    if (apiKlassen.Count == 0)
                    {
                        apiKlassen.Add(new ApiKlasse()
                        {
                            bezeichnung = "Keine Ergebnisse..."
                        });
                    }

                    klassenRequestfinalized = true;

                    return data;

                }


            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;


            }

            klassenRequestfinalized = true;
            // The fallback list is not stored, so apiKlassen keeps the last successful result.
            return new List<ApiKlasse>();
        }


        /// <summary>
        /// Loads the students of myklasseTmp into myPersonenKlasse. The returned list is always a
        /// new empty one, so callers must read myPersonenKlasse, and there is no flag to poll.
        /// </summary>
        public static async Task<List<MauiPerson>> GetTheKlassPersonen()
        {


            try
            {

                CryptHash = HashCreatorC.GetHashStart();

                Uri apiEndpoint = new Uri(connectionString + "ASVSchueler/" + myklasseTmp.id + ":" + CryptHash);


                // Daten vom Server anfordern
                var response = client.GetStringAsync(apiEndpoint).Result;

                var data = JsonConvert.DeserializeObject<List<MauiPerson>>(response);

                if (data != null)
                {
                    // Only non-null data replaces the cache, so a null body keeps the previous
                    // class's students.
                    myPersonenKlasse = data; //save persons to the variable
                }

            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;


            }


            return new List<MauiPerson>();           //alternative to empty result
        }




        /// <summary>
        /// Synchronous lookup of one person by id; any failure or null body yields a new MauiPerson
        /// with default fields rather than null.
        /// </summary>
        public static MauiPerson? GetSinglePerson(string persId)
        {


            try
            {

                CryptHash = HashCreatorC.GetHashStart();

                Uri apiEndpoint = new Uri(connectionString + "ASVSinglePerson/" + persId + ":" + CryptHash);


                // Daten vom Server anfordern
                var response = client.GetStringAsync(apiEndpoint).Result;

                MauiPerson data = JsonConvert.DeserializeObject<MauiPerson>(response);

                if (data != null)
                {
                    return data;
                }

            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;


            }


            return new MauiPerson();           //alternative to empty result
        }


        /// <summary>
        /// Loads the loaned copies of one person from InvExemplare/Pers_ + id + ":" + hash into
        /// myLeihnahmeTmp. The returned list is always empty, and the flag is raised after both
        /// success and failure.
        /// </summary>
        public static async Task<List<Exemplar>> GetThePersonLeihe(string id)
        {


            try
            {
                requestfinalizedPersonenLeihe = false;

                CryptHash = HashCreatorC.GetHashStart();

                var EndpointAsvAusleihung = new Uri(connectionString + "InvExemplare/Pers_" + id + ":" + CryptHash);


                // Daten vom Server anfordern
                var response = client.GetStringAsync(EndpointAsvAusleihung).Result;

                var data = JsonConvert.DeserializeObject<List<Exemplar>>(response);

                if (data != null)
                {
                    myLeihnahmeTmp = data; //save loans to the variable
                }

            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;
            }



            requestfinalizedPersonenLeihe = true;

            return new List<Exemplar>();           //alternative to empty result
        }





        /// <summary>
        /// POSTs one Exemplar to InvExemplare to record a return. The object is completed in place
        /// before it is serialized.
        /// </summary>
        public static async Task SetApiRueckgabe(Exemplar exRueck)
        {


            try
            {

                if (string.IsNullOrEmpty(exRueck.IdExemplar))
                {
                    // This return happens inside the try, so exRueckRequestfinalized is neither
                    // lowered nor raised and a poller keeps whatever value the flag had.
                    return;
                }

                // Every empty text field is filled and the missing loan, purchase and return dates
                // are set to now before the POST; a copy never retired or paid keeps those dates
                // unset.
                if (string.IsNullOrEmpty(exRueck.IdLernmittel))
                {
                    exRueck.IdLernmittel = "xyx";
                }

                if (string.IsNullOrEmpty(exRueck.IdLeihnehmer))
                {
                    exRueck.IdLeihnehmer = string.Empty;
                }

                if (string.IsNullOrEmpty(exRueck.Id))
                {
                    exRueck.Id = "xyx";
                }

                if (string.IsNullOrEmpty(exRueck.Bemerkung))
                {
                    exRueck.Bemerkung = "xyx";
                }
                if (string.IsNullOrEmpty(exRueck.Titel))
                {
                    exRueck.Titel = "xyx";
                }
                if (string.IsNullOrEmpty(exRueck.ISBN))
                {
                    exRueck.ISBN = "xyx";
                }
                if (string.IsNullOrEmpty(exRueck.AktuellerPreis))
                {
                    exRueck.AktuellerPreis = "xyx";
                }
                if (string.IsNullOrEmpty(exRueck.NameLeiher))
                {
                    exRueck.NameLeiher = "xyx";
                }


                if (!exRueck.AusleihDatum.HasValue)
                {
                    exRueck.AusleihDatum = DateTime.Now;
                }

                if (!exRueck.BeschaffungsDatum.HasValue)
                {
                    exRueck.BeschaffungsDatum = DateTime.Now;
                }

                if (!exRueck.RueckgabeDatum.HasValue)
                {
                    exRueck.RueckgabeDatum = DateTime.Now;
                }



                // Computed after the defaults are filled, just before serialization.
                exRueck.hash = "1:" + HashCreatorC.GetHashStart();

                TransferStatus = "";

                connectionerror = string.Empty;
                exRueckRequestfinalized = false;


                //api call
                Uri apiEndpoint = new Uri(connectionString + "InvExemplare");




                // JsonContent serializes with System.Text.Json, not Newtonsoft, so any Newtonsoft
                // attributes on Exemplar do not apply to this body.
                var content = JsonContent.Create(exRueck);

                await client.PostAsync(apiEndpoint, content);


            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;


            }
            
            // Raised after both success and a caught exception; only the early return above skips
            // it.
            exRueckRequestfinalized = true;

        }


        /// <summary>
        /// Same preparation as SetApiRueckgabe, but the POST goes to InvExemplareBarcode and is
        /// tracked by requestfinalizedBarcodeExemplarAusleihe.
        /// </summary>
        public static async Task SetApiAusleiheRueck(Exemplar exRueck)
        {


            try
            {

                if (string.IsNullOrEmpty(exRueck.IdExemplar))
                {
                    // Returns before the flag is lowered or raised, so pollers of
                    // requestfinalizedBarcodeExemplarAusleihe see no change.
                    return;
                }

                if (string.IsNullOrEmpty(exRueck.IdLernmittel))
                {
                    exRueck.IdLernmittel = "xyx";
                }

                if (string.IsNullOrEmpty(exRueck.IdLeihnehmer))
                {
                    exRueck.IdLeihnehmer = string.Empty;
                }

                if (string.IsNullOrEmpty(exRueck.Id))
                {
                    exRueck.Id = "xyx";
                }

                if (string.IsNullOrEmpty(exRueck.Bemerkung))
                {
                    exRueck.Bemerkung = "xyx";
                }
                if (string.IsNullOrEmpty(exRueck.Titel))
                {
                    exRueck.Titel = "xyx";
                }
                if (string.IsNullOrEmpty(exRueck.ISBN))
                {
                    exRueck.ISBN = "xyx";
                }
                if (string.IsNullOrEmpty(exRueck.AktuellerPreis))
                {
                    exRueck.AktuellerPreis = "xyx";
                }
                if (string.IsNullOrEmpty(exRueck.NameLeiher))
                {
                    exRueck.NameLeiher = "xyx";
                }


                if (!exRueck.AusleihDatum.HasValue)
                {
                    exRueck.AusleihDatum = DateTime.Now;
                }

                if (!exRueck.BeschaffungsDatum.HasValue)
                {
                    exRueck.BeschaffungsDatum = DateTime.Now;
                }

                if (!exRueck.RueckgabeDatum.HasValue)
                {
                    exRueck.RueckgabeDatum = DateTime.Now;
                }



                exRueck.hash = "1:" + HashCreatorC.GetHashStart();

                TransferStatus = "Start to set ausleihe";

                connectionerror = string.Empty;
                requestfinalizedBarcodeExemplarAusleihe = false;


                //api call
                Uri apiEndpoint = new Uri(connectionString + "InvExemplareBarcode");




                var content = JsonContent.Create(exRueck);

                await client.PostAsync(apiEndpoint, content);


            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;


            }
            
            requestfinalizedBarcodeExemplarAusleihe = true;
        }



        /// <summary>
        /// Looks up one copy by barcode at InvExemplareBarcode/Barc_ + id + ":" + hash. It does not
        /// clear connectionerror first and returns a new empty Exemplar on failure.
        /// </summary>
        public static async Task<Exemplar>? GetBarcodeExemplar(string id)
        {


            try
            {
                Uri apiEndpoint = new Uri(connectionString + "InvExemplareBarcode/Barc_" + id + ":" + HashCreatorC.GetHashStart());

                // Daten vom Server anfordern
                var response = client.GetStringAsync(apiEndpoint).Result;
                var data = JsonConvert.DeserializeObject<Exemplar>(response);
                if (data != null)
                {
                    return data;

                }

            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;

            }

            return new Exemplar();
        }



        /// <summary>
        /// Returns the raw search reply for a scanned value. On failure it returns the error
        /// message instead, so a caller gets a string in both cases and must tell them apart by its
        /// content.
        /// </summary>
        public static async Task<string> GetBarcodeSuche(string scannerWert)
        {


            try
            {
                Uri apiEndpoint = new Uri(connectionString + "InvSuche/Barc_" + scannerWert + ":" + HashCreatorC.GetHashStart());

                return client.GetStringAsync(apiEndpoint).Result;
            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;

            }
            return connectionerror;
        }
        /// <summary>
        /// Looks up a Lernmittel by ISBN. After an exception the title carries the message; after a
        /// JSON null body it carries connectionerror, which this method never clears, so it may
        /// hold text from an earlier call.
        /// </summary>
        public static async Task<Lernmittel>? GetLernmittelISBN(string id)
        {


            try
            {
                Uri apiEndpoint = new Uri(connectionString + "InvISBN/" + id + ":" + HashCreatorC.GetHashStart());

				// Daten vom Server anfordern
				var response = client.GetStringAsync(apiEndpoint).Result;
                var data = JsonConvert.DeserializeObject<Lernmittel>(response);
                if (data != null)
                {
                    return data;
                    
                }

            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;

				return new Lernmittel() { titel = ex.Message };
			}

			return new Lernmittel() { titel = connectionerror };
		}
        /// <summary>
        /// Looks up a Lernmittel by id. Both a failure and a null body return a placeholder whose
        /// titel is connectionerror, which after a catch is the message just stored.
        /// </summary>
        public static async Task<Lernmittel>? GetLernmittelId(string id)
        {


            try
            {
                Uri apiEndpoint = new Uri(connectionString + "InvLernmittelId/" + id + ":" + HashCreatorC.GetHashStart());

                // Daten vom Server anfordern
                var response = client.GetStringAsync(apiEndpoint).Result;
                var data = JsonConvert.DeserializeObject<Lernmittel>(response);
                if (data != null)
                {
                    return data;

                }

            }
            catch (Exception ex)
            {
                connectionerror = ex.Message;



            }

            return new Lernmittel() { titel = connectionerror };
        }



    }
}
