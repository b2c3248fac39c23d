using UnityEngine;
using System.Collections;
using System; //For Exceptions
using System.Xml; //For XmlDocuments
using System.Globalization; //For the query's decimal points
/// <summary>
/// Fills the user's country and region codes once, from device location and reverse geocoding;
/// skipped when a code is already stored.
/// </summary>
public class AutoDetectCountry: MonoBehaviour
{
    public string ctCode = "";
    public int maximumWait = 5;

    // Use this for initialization
    void Start () {

        ctCode = SingletonMono<GameManager>.instance.userData.countryCode;
        // An empty stored code means not yet detected.
        if (SingletonMono<GameManager>.instance.userData.countryCode == "")
        {
            getGeographicalCoordinates();
        }
        else
        {
            Debug.Log("countryCode [" + SingletonMono<GameManager>.instance.userData.countryCode + "]  countryState [" + SingletonMono<GameManager>.instance.userData.countryState + "]");
        }
    }

    /// <summary>
    /// Start the Coroutine of obtaining country codes
    /// </summary>
    public void getGeographicalCoordinates()
    {
        // Without user permission nothing is started and the codes stay empty until the next
        // launch.
        if (Input.location.isEnabledByUser)
        {
            StartCoroutine(getGeographicalCoordinatesCoroutine());
        }
        else
        {
            Debug.Log("Input.location.isEnabledByUser = false");
        }
    }

    /// <summary>
    ///  Obtain Country Code using a Coroutine - Which can be interrupted
    /// </summary>
    /// <returns></returns>
    IEnumerator getGeographicalCoordinatesCoroutine()
    {
        Debug.Log("getGeographicalCoordinatesCoroutine");
        
        //Start the services if they are not already running - try to minimise the battery impact by turning this off manually
        Input.location.Start();

        //Wait until the locastion services become initialised
        while (Input.location.status == LocationServiceStatus.Initializing && maximumWait > 0)
        {
            yield return new WaitForSeconds(1);
            maximumWait--;
        }

        //Check if it timed out or if Location services had an internal error
        if (maximumWait < 1 || Input.location.status == LocationServiceStatus.Failed)
        {
            Input.location.Stop();
            Debug.Log("getGeographicalCoordinatesCoroutine Failed");
            yield break;
        }
        float lat = Input.location.lastData.latitude;
        float lng = Input.location.lastData.longitude;

        //We're done - stop the service to save battery until its needed again
        Input.location.Stop();

        //Create the path to our webservice - in this case a Google API
        WWW www = new WWW("https://maps.googleapis.com/maps/api/geocode/xml?latlng=" + lat.ToString(CultureInfo.InvariantCulture) + "," + lng.ToString(CultureInfo.InvariantCulture) + "&sensor=true");

        //Wait until the webservice call is completed - must be a co routine
        yield return www;

        //Ensure that the call was successful - internet connectivity failed?
        if (www.error != null)
        {
            Debug.Log("getGeographicalCoordinatesCoroutine www.error");
            yield break;
        }
        //Create a new Xml Doc object
        XmlDocument xml = new XmlDocument();
        // No resolver, so the response cannot pull in external entities or DTDs.
        xml.XmlResolver = null;

        //Load the xml from the webservice call
        xml.LoadXml(www.text);
        //If the status is not OK, log it and stop.
        if (xml.GetElementsByTagName("status").Item(0).ChildNodes.Item(0).Value != "OK")
        {
            Debug.Log("getGeographicalCoordinatesCoroutine Value != OK");
            yield break;
        }

        //Obtain Country shortname - achieved my trialling the results from the web service as XmlNode objects and indexing items
        //Manual parsing of the results was needed.
        string ctCodestr=null, ctStateCodestr=null;
        //Notifies if the Location and administrative area have been indentified
        bool isCountryAvailable = false, isAdministrativeAreaAvailable=false;
        XmlNodeList nodes = xml.GetElementsByTagName("result");
        //For all Nodelists - i.e results of One and two
        for (int i = 0; i < nodes.Count; ++i)
        {
            //For all sub nodes inside the ndoes
            foreach (XmlNode xn in nodes.Item(i).ChildNodes)
            {
                //Find Address Component nodes
                if (xn.Name == "address_component")
                {
                    //Search them for country
                    foreach (XmlNode xn2 in xn.ChildNodes)
                    {
                        // Each short_name is held until a type element in the same component
                        // confirms it, so this relies on short_name coming before type within
                        // address_component.
                        if (!isCountryAvailable) {
                            if (xn2.Name == "short_name") {
                                ctCodestr = xn2.FirstChild.Value;
                            }
                            if (xn2.Name == "type" && xn2.FirstChild.Value == "country") {
                                isCountryAvailable = true;
                            }
                        }
                        if (!isAdministrativeAreaAvailable) {
                            if (xn2.Name == "short_name") {
                                ctStateCodestr = xn2.FirstChild.Value;
                            }
                            if (xn2.Name == "type" && xn2.FirstChild.Value == "administrative_area_level_1") {
                                isAdministrativeAreaAvailable = true;
                            }
                        }
                        if(isCountryAvailable&& isAdministrativeAreaAvailable)
                        {
                            break;
                        }

                    }
                    if (isCountryAvailable && isAdministrativeAreaAvailable)
                        break;
                }

            }
        }
        // Codes are written only when found; a failed lookup keeps the stored values.
        if(isCountryAvailable && ctCodestr!=null)
        {
            SingletonMono<GameManager>.instance.userData.countryCode = ctCodestr;
        }

        if (isAdministrativeAreaAvailable && ctStateCodestr != null)
        {
            SingletonMono<GameManager>.instance.userData.countryState = ctStateCodestr;
        }

        ctCode = "countryCode [" + SingletonMono<GameManager>.instance.userData.countryCode + "]  countryState [" + SingletonMono<GameManager>.instance.userData.countryState + "]";
        Debug.Log("getGeographicalCoordinatesCoroutine end OK " + ctCode);
        yield break;

    }
}
