/*
 * Runs the loading screen. It optionally downloads a script bundle, then downloads the XML data
 * bundle and parses every table listed in its Config entry into XmlModel. After that it asks
 * GlobalModel to load player data, then opens either the Guide module or the City module and hides
 * itself. The progress bar runs from 0–10% for the script, 0–20% for the XML download and 20–100%
 * while the tables are parsed. The steps chain through coroutine ends and an observer callback, so
 * each one starts only after the previous one completes.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using WP.Plugins;
using Modules.Load;
using System.IO;
using System.Text;
using System;
using System.Reflection;

namespace Modules.Load
{
    public class LoadController : Controller
    {
        #region Implement

        UIProgressBar mProgressBar;
        UILabel mProgressLabel;
        protected override void Start()
        {
            mProgressBar = UnityHelper.Get<UIProgressBar>(transform, "ProgressBar");
            mProgressLabel = UnityHelper.GetLabel(transform, "ProgressLabel");
            mXmlModel = ModelManager.GetModel<XmlModel>();
            SetProgress(0f);
            LoadScript();
        }
        #endregion

        #region Xml

        /// <summary>
        /// Parses one XML table into a dictionary keyed by the first field's attribute text. Each
        /// &lt;data&gt; element becomes a new instance of the type named by name, with fields
        /// visited in Helper.GetFields order. A record whose first field is missing or empty is
        /// dropped, and a later record with the same id overwrites an earlier one. External
        /// entities are not resolved because XmlResolver is null.
        /// </summary>
        Dictionary<string, object> ReadXml(string text,string name)
        {
            Type T = System.Type.GetType(name);

            MemoryStream stream = new MemoryStream(new UTF8Encoding().GetBytes(text));
            XmlTextReader reader = new XmlTextReader(stream);
            reader.XmlResolver = null;
            Dictionary<string, object> xmlDict = new Dictionary<string, object>();

            IEnumerable<FieldInfo> fields = Helper.GetFields(T);
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "data")
                {
                    object bizData = Activator.CreateInstance(T);

                    string id = string.Empty;
                    int index = 0;
                    foreach (FieldInfo fi in fields)
                    {
                        Type type = fi.FieldType;
                        if (!type.IsArray)
                        {
                            string attr = reader.GetAttribute(fi.Name);
                            // A value that fails conversion is logged and its field keeps its
                            // default value. The id is still taken from the raw attribute text.
                            if (attr != null && attr != string.Empty)
                            {
                                try
                                {
                                    object value = TypeHelper.ChangeType(attr, type);
                                    fi.SetValue(bizData, value);
                                }
                                catch
                                {
                                    Logger.Log("Set Value Failed!!  Type:" + T.Name + "  Name:" + fi.Name);
                                }

                                if (index == 0)
                                    id = attr;
                            }
                            else 
                            {
                                // A missing first attribute stops the field loop, so id stays
                                // empty and the record is never added.
                                if (index == 0) 
                                {
                                    break;
                                }
                                else if (type.Name == "String")
                                {
                                    fi.SetValue(bizData, string.Empty);
                                }
                            }
                        }
						else
						{
							// Array fields reuse the array the type's own initializer created, so
							// its length sets how many numbered attributes are read. For example,
							// an int[3] field "reward" reads reward1, reward2 and reward3.
							object value=fi.GetValue(bizData);
							if (value is int[]) 
							{
								int[] array=(int[])value;
								for(int k=1;k<=array.Length;k++)
								{
									string attr=reader.GetAttribute(fi.Name+k);
									if(attr!=null && attr!=string.Empty)
									{
										// A missing int attribute leaves that slot at its initial
										// value, whereas the string branch below stores null for a
										// missing one.
										array[k-1]=int.Parse(attr);
									}
								}
							}
							else if(value is string[])
							{
								string[] array=(string[])value;
								for(int k=1;k<=array.Length;k++)
								{
									array[k-1]=reader.GetAttribute(fi.Name+k);
								}
							}
						}
                        index++;
                    }

                    if (id != string.Empty)
                    {
                        xmlDict[id] = bizData;
                    }
                }
            }
            reader.Close();
            return xmlDict;
        }

        void LoadXml()
        {
            StartCoroutine(LoadXmlBundle());
        }

        /// <summary>
        /// A ScriptVersion of 0 or below skips the script bundle and goes straight to the XML
        /// bundle.
        /// </summary>
        void LoadScript()
        {
            if(Config.ScriptVersion <= 0)
            {
                LoadXml();
                return;
            }

            StartCoroutine(LoadRemoteScript());
        }

        /// <summary>
        /// Loads the script from the editor asset path instead of a bundle, then continues to the
        /// XML load as the remote path does.
        /// </summary>
        void LoadEdiorScript()
        {
            string path = "Assets/AssetBundles/Script/script.bytes";
            Logger.Log("Load Script: " + path);
            TextAsset asset = Resources.LoadAssetAtPath<TextAsset>(path);
            if (asset != null)
            {
                ScriptManager.GetInstance().Load(asset.bytes);
            }
            LoadXml();
        }

        IEnumerator LoadRemoteScript()
        {
            string path = AssetURI.GetScriptBundlePath(Config.XmlPath, Config.ScriptVersion);
            Logger.Log("Load Script: " + path);
            WWW www = WWW.LoadFromCacheOrDownload(path, Config.ScriptVersion);
            float time = 0f;
            while (!www.isDone)
            {
                time += Time.deltaTime;
                // A download with no progress after 3 seconds is disposed and restarted from
                // scratch in a new coroutine.
                if (time >= 3f && www.progress == 0f)
                {
                    www.Dispose();
                    StartCoroutine(LoadRemoteScript());
                    yield break;
                }
                SetProgress(www.progress * 0.1f);
                yield return 1;
            }

            if (www.error != null)
            {
                // A failed script download is only logged, and loading continues with the XML
                // bundle.
                Logger.Log("Error: Load script.ab failed!!\n" + www.error);
            }
            else
            {
                AssetBundle bundle = www.assetBundle;
                TextAsset script = bundle.Load("script", typeof(TextAsset)) as TextAsset;
                if (script != null)
                {
                    ScriptManager.GetInstance().Load(script.bytes);
                }
                bundle.Unload(false);
            }
            LoadXml();
            www.Dispose();
        }

        /// <summary>
        /// Parses the same table list as LoadXmlBundle, but from assets under "Xml/" instead of a
        /// downloaded bundle.
        /// </summary>
        IEnumerator LoadLocalXml()
        {
            TextAsset asset = AssetManager.Load<TextAsset>("Xml/Config");
            ByteReader reader = new ByteReader(asset);
            Dictionary<string, string> config = reader.ReadDictionary(true, '=');
            int count = 0;
            foreach (KeyValuePair<string, string> pair in config)
            {
                asset = AssetManager.Load<TextAsset>("Xml/" + pair.Key);
                try
                {
                    Dictionary<string, object> dict = ReadXml(asset.text, pair.Value);
                    if (dict != null)
                    {
                        mXmlModel.AddXml(pair.Value, dict);
                    }
                }
                catch (Exception e)
                {
                    Logger.Log("Error: Load " + pair.Key + ".xml failed!" + e.Message);
                }
                // Progress covers 20–100% across the parsed tables. For example, 5 of 20 tables
                // gives 5/20*0.8+0.2 = 0.4, shown as 40%.
                float ratio = (float)(++count) / config.Count * 0.8f + 0.2f;
                SetProgress(ratio);
                yield return null;
            }
            OnLoadXmlComplete();
        }

        IEnumerator LoadXmlBundle()
        {
            string path = AssetURI.GetXmlBundlePath(Config.XmlPath, Config.XmlVersion);
            Logger.Log("Load XML: " + path);
            WWW www = WWW.LoadFromCacheOrDownload(path, Config.XmlVersion);
            float time = 0f;
            while (!www.isDone)
            {
                time += Time.deltaTime;
                if (time >= 3f && www.progress == 0f)
                {
                    www.Dispose();
                    StartCoroutine(LoadXmlBundle());
                    yield break;
                }
                SetProgress(www.progress * 0.2f);
                yield return 1;
            }
            if (www.error != null)
            {
                Logger.Log("Error: Load xml.assbundle failed!!" + www.error);
               
                // XML failure is fatal: the alert's close callback disposes the request and
                // returns to login.
                Alert.Show("Failed to load data pack！", string.Empty, 1u, null, delegate(uint detail)
                {
                    www.Dispose();
                    GameManager.GetInstance().RetrunLogin();
                });
            }
            else
            {
                AssetBundle bundle = www.assetBundle;
                TextAsset textAsset = bundle.Load("Config", typeof(TextAsset)) as TextAsset;

                ByteReader reader = new ByteReader(textAsset);
                Dictionary<string, string> config = reader.ReadDictionary(true, '=');
                int count = 0;
                foreach (KeyValuePair<string, string> pair in config)
                {
                    // A table that fails to load or parse is logged and skipped, and the remaining
                    // tables still load.
                    try
                    {
                        TextAsset xml = bundle.Load(pair.Key, typeof(TextAsset)) as TextAsset;
                        Dictionary<string, object> dict = ReadXml(xml.text, pair.Value);
                        if (dict != null)
                        {
                            mXmlModel.AddXml(pair.Value, dict);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Log("Error: Load " + pair.Key + ".xml failed!" + e.Message);
                    }
                    float ratio = (float)(++count) / config.Count * 0.8f + 0.2f;
                    SetProgress(ratio);
                    // Yielding after each table spreads the parsing over frames so the progress
                    // bar can redraw.
                    yield return null;
                }

                // Unload(true) also frees the loaded TextAssets; by this point the parsed objects
                // are in XmlModel.
                bundle.Unload(true);
                OnLoadXmlComplete();
                www.Dispose();
            }
        }

        void SetProgress(float ratio)
        {
            mProgressBar.value = ratio;
            mProgressLabel.text = "Loading the game " + (ratio * 100f).ToString("0") + "%...";
        }
        #endregion

        #region DataInitialize

        GlobalModel mGlobalModel;
        XmlModel mXmlModel;
        /// <summary>
        /// The observer is added before DoInitializeData is called, so the "Complete" event cannot
        /// be missed.
        /// </summary>
        void OnLoadXmlComplete()
        {
            mGlobalModel = ModelManager.GetModel<GlobalModel>();
            mGlobalModel.AddObserver("Complete", OnLoadDataComplete);
            mGlobalModel.DoInitializeData();
        }

        void OnLoadDataComplete(object data)
        {
            // Removing the observer first makes sure this handler runs only once.
            mGlobalModel.RemoveObserver("Complete", OnLoadDataComplete);
            UserValue user = GlobalModel.GetUser();
            GuideModel guideModel=ModelManager.GetModel<GuideModel>();
            //新手
            if (user.is_newer == 0 && user.step_point<=9000 && user.step_point>=9000)
            {
                //创建新手功能 Guide
                guideModel.Step = user.step_point;
                GameObject obj = AssetManager.LoadModule("Guide");
                PopupManager.AddPopup(obj);
                // City is loaded 1 second after the Guide popup is added. Otherwise it loads
                // immediately.
                UpdateManager.GetInstance().DelayCall(OnLoadModuleComplete, 1.0f);
            }
            else
            {
                OnLoadModuleComplete();
            }
        }

        void OnLoadModuleComplete()
        {
            GameObject obj = AssetManager.LoadModule("City");
            PopupManager.AddPopup(obj);
            ModuleManager.Hide(gameObject, true);
        }
        #endregion
    }
}
