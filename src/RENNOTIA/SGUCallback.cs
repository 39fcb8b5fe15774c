/*
 * Turns reply strings into typed results and forwards them to the SGUCallbackEntity given to
 * initialize, so initialize must run before any reply arrives. Most handlers parse an envelope
 * with a result Code and a Data dictionary through parseCallbackJSON. They copy known keys into a
 * result object and forward the code with it, and do nothing if parsing fails. OnMessage instead
 * reads an SGResponse and switches on its numeric code. For login, child-change and logout codes
 * it also updates the shared SGData fields before notifying the entity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENNOTIA {
    
    public class SGUCallback : MonoBehaviour {
		
		/// <summary>
		/// Set by initialize; every handler except parseCallbackJSON calls into it.
		/// </summary>
		private SGUCallbackEntity entity;
		
		public void initialize(SGUCallbackEntity entity) {
			this.entity = entity;
		}
		
		public class SGUCallbackJSON {
			public SGUResult Code;
			public Dictionary< string, object> Data; 
		}
		
		/// <summary>
		/// Logs and returns null on input that fails to deserialize, so each caller skips that
		/// reply without notifying the entity.
		/// </summary>
		private SGUCallbackJSON parseCallbackJSON(string text) {
			try {
				return JsonConvertWrapper.DeserializeObject<SGUCallbackJSON>(text);
			} catch (Exception e) { 
				Debug.Log(e.ToString());
			}
			return null;
		}
		
		/// <summary>
		/// Any exception, including one thrown by the entity, is caught and logged at the end, so a
		/// bad reply only loses itself. Codes not listed reach the entity through the default case.
		/// </summary>
		public void OnMessage(string message) {
			try {
				SGResponse rsp = JsonConvertWrapper.DeserializeObject<SGResponse>(message);
				if (rsp != null) {
					string msg = rsp.Message;
					int code = rsp.Code;
					Debug.Log("OnMessage code: " + code);
					switch (code) {
					    case 101://init
						entity.OnInit(SGUResult.RESULT_OK);						
						break;
					    case 201://login
					    case 301://login_test
						case 701://kid_sign_in
						case 1001://tourist/register
						// These codes update SGData before notifying the entity; without Data
						// nothing is stored and the entity is not told.
						if (rsp.Data != null) {
							SGData.OpenID = rsp.Data.OpenID;
							SGData.SessionID = rsp.Data.SessionID;
							SGData.Token = rsp.Data.Token;
							SGData.KidIndex = rsp.Data.KidIndex;
							SGData.KidFace = rsp.Data.KidFace;
							// KidName is set only when KidIndex is a child's index, otherwise
							// the old name is kept.
							if (rsp.Data.Children != null && rsp.Data.KidIndex >= 0 && rsp.Data.KidIndex < rsp.Data.Children.Count) {
								SGData.KidName = rsp.Data.Children[rsp.Data.KidIndex].Name;
							}
							SGUAccount acc = new SGUAccount();
							acc.Account = rsp.Data.Account;
							acc.OpenID = rsp.Data.OpenID;
							acc.SG_SessionID = rsp.Data.SessionID;
							acc.RecoverToken = rsp.Data.Token;
							// Version is taken from SGData rather than from the reply.
							acc.Version = SGData.Version;
							acc.Phone = rsp.Data.Phone;
							entity.OnLogin(SGUResult.RESULT_OK, acc);
						}
						break;
						case 801://change_kid
						case 1501://upgrade_account
						// Reported as an extension result with Cookie "changeChildData"; its Code
						// and Message stay at their defaults.
						if (rsp.Data != null) {
							SGData.KidFace = rsp.Data.KidFace;
							SGData.KidIndex = rsp.Data.KidIndex;
							if (rsp.Data.Children != null && rsp.Data.KidIndex >= 0 && rsp.Data.KidIndex < rsp.Data.Children.Count) {
								SGData.KidName = rsp.Data.Children[rsp.Data.KidIndex].Name;
							}
							SGUExtMethodResult extMethodResult = new SGUExtMethodResult();
							extMethodResult.Cookie = "changeChildData";
							entity.OnExtMethod(SGUResult.RESULT_OK, extMethodResult);
						}
						break;
					    case 1101://pay_order_id
						Debug.Log("PayOK\n");
						Debug.Log(message);
						// The full message is deserialized a second time, this time as
						// SGUOrderResult, to reach the order Data.
						SGUOrderResult orderResult = JsonConvertWrapper.DeserializeObject<SGUOrderResult>(message);
						if (orderResult != null && orderResult.Data != null){
							entity.OnPayOrder(SGUResult.RESULT_OK, orderResult.Data);
						}
						break;
					    case 1136://pay
						entity.OnPay(SGUResult.RESULT_OK);
						break;
						case 1141://Restore
							// Passes the whole raw message so the entity can read the restore
							// details itself.
							SGUExtMethodResult Restore = new SGUExtMethodResult();
							Restore.Cookie = "Restore";
							Restore.Message = message;
							entity.OnExtMethod(SGUResult.RESULT_OK, Restore);
						break;
					    case 1139://pay failure
						entity.OnPay(SGUResult.RESULT_FAIL);
						break;
                        case 1143://pay cancelled
                        entity.OnPay(SGUResult.RESULT_CANCELLED);
						break;
                        case 1601://logout
						// Clears the identifiers and the kid face and index, but leaves
						// SGData.Token and SGData.KidName as they were.
						SGData.OpenID = string.Empty;
						SGData.SessionID = string.Empty;
						SGData.KidFace = string.Empty;
						SGData.KidIndex = 0;
                        entity.OnLogout(SGUResult.RESULT_OK);
                        break;
                        case 2401://unlocked
                        entity.OnUnlock();
						break;
                        case 2501://products
						// The list JSON sits as a string inside rsp.Message. Every product but the
						// last goes out with RESULT_OK and the last with RESULT_ITEM_END, so three
						// products give OK, OK, ITEM_END. An empty or missing array sends nothing,
						// and a null parse result lands in the catch.
						try {
							Debug.Log(string.Format("iOS GetProductList: {0}", msg));
							SGUProductList productList = JsonConvertWrapper.DeserializeObject<SGUProductList>(rsp.Message);
							if (productList.products != null && productList.products.Length > 0) {
								Debug.Log(productList.products.Length.ToString());
								for (int i = 0; i < productList.products.Length; i++) {
									if (i < productList.products.Length - 1) {
										entity.OnProduct(SGUResult.RESULT_OK, productList.products[i]);
									} else {
										entity.OnProduct(SGUResult.RESULT_ITEM_END, productList.products[i]);
									}
								}
							}
						} catch {
							Debug.Log("Parse product list error");
						}
						break;
                        case 2601://treasure_list
						try {
							Debug.Log(string.Format("iOS GetTreasureList: {0}", msg));
							try{
								// Passes the raw inner message and no parsed envelope.
								entity.OnTreasureList(rsp.Message, null);
							}catch(Exception ex){
								Debug.Log(ex.ToString());
							}
						} catch {
							Debug.Log("Parse treasere list error");
						}
						break;
						default:
						// Unknown codes are still reported as RESULT_OK, with the numeric code and
						// the raw message carried in the result.
						SGUExtMethodResult result = new SGUExtMethodResult();
						result.Code = code;
						result.Message = message;
						entity.OnExtMethod(SGUResult.RESULT_OK, result);
						break;
					}
				}
			} catch (Exception e) {
				Debug.Log(e.ToString());
			}


        }

		/// <summary>
		/// Expects "errCode" or "errCode,code": "0,abc" gives 0 and "abc", while "-2" gives -2 and
		/// an empty code. Items after the second are ignored, and a non-numeric errCode throws
		/// FormatException from Convert.
		/// </summary>
		public void OnWeChatAuthResp(string resp) { //errCode[,code]
			string[] items = resp.Split(new char[] {','});
			if (items.Length == 0) {
				return;
			}
			if (items.Length == 1) {
				int errCode = System.Convert.ToInt32(items[0]);
				SGU.WXApiResp(errCode, string.Empty);
			} else {
				int errCode = System.Convert.ToInt32(items[0]);
				string code = items[1];
				SGU.WXApiResp(errCode, code);
			}
		}
		
		/// <summary>
		/// Only RESULT_ITEM replies reach the entity; other codes are dropped. Each present value
		/// is parsed with int.Parse on its string form.
		/// </summary>
		public void OnState(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText);
			if (json != null && json.Code == SGUResult.RESULT_ITEM) {
				SGUState state = new SGUState();
				if (json.Data.ContainsKey("Type")) {
					state.Type = int.Parse(json.Data["Type"].ToString());
				}
				if (json.Data.ContainsKey("OrgState")) {
					state.OrgState = int.Parse(json.Data["OrgState"].ToString());
				}		
				if (json.Data.ContainsKey("NewState")) {
					state.NewState = int.Parse(json.Data["NewState"].ToString());
				}
				if (json.Data.ContainsKey("Op")) {
					state.Op = int.Parse(json.Data["Op"].ToString());
				}
				if (json.Data.ContainsKey("Reason")) {
					state.Reason = int.Parse(json.Data["Reason"].ToString());
				}
				entity.OnState(state);
			}
		}

		public void OnInit(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
   			if (json != null) {
				entity.OnInit(json.Code);
			}
		}

		/// <summary>
		/// acc stays null unless Code is RESULT_OK, but the entity is told in every case that
		/// parses. RecoverToken and OpenID are also copied into SGData.
		/// </summary>
		public void OnLogin(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				SGUAccount acc = null;
				if(json.Code == SGUResult.RESULT_OK){
					acc = new SGUAccount();
					if (json.Data.ContainsKey("Account")) {
						acc.Account = json.Data["Account"].ToString();
					}
					if (json.Data.ContainsKey("Version")) {
						acc.Version = json.Data["Version"].ToString();
					}
					if (json.Data.ContainsKey("ChannelName")) {
						acc.ChannelName = json.Data["ChannelName"].ToString();
					}
					if (json.Data.ContainsKey("Username")) {
						acc.Username = json.Data["Username"].ToString();
					}
					if (json.Data.ContainsKey("RecoverToken")) {
						acc.RecoverToken = json.Data["RecoverToken"].ToString();
						SGData.Token = acc.RecoverToken;
					}
					if (json.Data.ContainsKey("Phone")) {
						acc.Phone = json.Data["Phone"].ToString();
					}
					if (json.Data.ContainsKey("OpenID")) {
						acc.OpenID = json.Data["OpenID"].ToString();
						SGData.OpenID = acc.OpenID;
					}
					// The session ID is looked for only when the game key is present, and it
					// starts as empty.
					if (json.Data.ContainsKey("ChannelParam_SG_GameKey")) {
						acc.SG_GameKey = json.Data["ChannelParam_SG_GameKey"].ToString();
						acc.SG_SessionID = string.Empty;
						if (json.Data.ContainsKey("ChannelLoginExtention")) {
				            string ext = json.Data["ChannelLoginExtention"].ToString();
							// Takes the text between ",session=" and ",uid=", with 9 being the
							// marker's length. For "x,session=abc,uid=7", st is 10, ed is 13 and
							// the session is "abc". If ",uid=" is missing or comes earlier, ed is
							// below st and the ID stays empty.
							int st = ext.IndexOf(",session=");
							if (st >= 0) {
								st += 9;
								int ed = ext.IndexOf(",uid=");
								if (ed >= st) {
									acc.SG_SessionID = ext.Substring(st, ed-st);
									SGData.SessionID = acc.SG_SessionID;
								}
							}
						}
					}
				}
				entity.OnLogin(json.Code, acc);	
			}
		}

		public void OnLogout(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				entity.OnLogout(json.Code);	
			}
		}

		/// <summary>
		/// Details are built only for RESULT_ITEM; otherwise null goes to the entity. Children
		/// starts as an empty list, so it is not null when details exist.
		/// </summary>
		public void OnPlayerDetails(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				SGUPlayerDetails playerDetails = null;
				if (json.Code == SGUResult.RESULT_ITEM) {
					playerDetails = new SGUPlayerDetails(); 
					playerDetails.Children = new List<SGUChild>();
					if (json.Data.ContainsKey("Code")) {
						playerDetails.Code = int.Parse(json.Data["Code"].ToString());
					}
					if (json.Data.ContainsKey("Message")) {
						playerDetails.Message = json.Data["Message"].ToString();
					}
					if (json.Data.ContainsKey("Account")) {
						playerDetails.Account = json.Data["Account"].ToString();
					}
					if (json.Data.ContainsKey("OpenID")) {
						playerDetails.OpenID = json.Data["OpenID"].ToString();
					}
					if (json.Data.ContainsKey("FBID")) {
						playerDetails.FBID = json.Data["FBID"].ToString();
					}
					if (json.Data.ContainsKey("WeChatID")) {
						playerDetails.WeChatID = json.Data["WeChatID"].ToString();
					}
					if (json.Data.ContainsKey("SessionID")) {
						playerDetails.SessionID = json.Data["SessionID"].ToString();
					}
	                if (json.Data.ContainsKey("Token")) {
	                    playerDetails.Token = json.Data["Token"].ToString();
	                }
					if (json.Data.ContainsKey("Provider")) {
						playerDetails.Provider = json.Data["Provider"].ToString();
					}
					if (json.Data.ContainsKey("SocialID")) {
						playerDetails.SocialID = json.Data["SocialID"].ToString();
					}
					if (json.Data.ContainsKey("Language")) {
						playerDetails.Language = json.Data["Language"].ToString();
					}
					if (json.Data.ContainsKey("Channel")) {
						playerDetails.Channel = json.Data["Channel"].ToString();
					}
					if (json.Data.ContainsKey("Area")) {
						playerDetails.Area = json.Data["Area"].ToString();
					}
					if (json.Data.ContainsKey("Phone")) {
						playerDetails.Phone = json.Data["Phone"].ToString();
					}
					if (json.Data.ContainsKey("EMail")) {
						playerDetails.EMail = json.Data["EMail"].ToString();
					}
					if (json.Data.ContainsKey("KidIndex")) {
						playerDetails.KidIndex = int.Parse(json.Data["KidIndex"].ToString());
					}
					if (json.Data.ContainsKey("KidFace")) {
						playerDetails.KidFace = json.Data["KidFace"].ToString();
					}
					if (json.Data.ContainsKey("Children")) {
						List<object> children = json.Data["Children"] as List<object>;
						foreach (object child in children) {
							SGUChild iChild = new SGUChild();
							// Each child entry is read as a dictionary; a missing key leaves that
							// child's field null.
							Dictionary<string, object> childData = child as Dictionary<string, object>;
							if (childData.ContainsKey("Name")) {
								iChild.Name = childData["Name"].ToString();
							}
							if (childData.ContainsKey("Sex")) {
								iChild.Sex = childData["Sex"].ToString();
							}
							if (childData.ContainsKey("Face")) {
								iChild.Face = childData["Face"].ToString();
							}
							if (childData.ContainsKey("Birthday")) {
								iChild.Birthday = childData["Birthday"].ToString();
							}
							playerDetails.Children.Add(iChild);
						}
					}
				}
				entity.OnPlayerDetails(json.Code, playerDetails);
			}
		}

		public void OnPay(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				entity.OnPay(json.Code);	
			}
		}

        public void OnDebugInfo(string jsonText) {
            SGUCallbackJSON json = parseCallbackJSON(jsonText); 
            if (json != null) {
				// Only a RESULT_ITEM reply that carries a Message is forwarded; other replies are
				// dropped.
				if (json.Code == SGUResult.RESULT_ITEM && json.Data.ContainsKey("Message")) {
					entity.OnDebugInfo(json.Data["Message"].ToString());
				}
            }
        }

		/// <summary>
		/// Deserializes straight into SGUAndroidProduct instead of the generic envelope.
		/// </summary>
		public void OnProduct(string jsonText) {
            Debug.Log("Android OnProduct : " + jsonText);
			SGUAndroidProduct product = JsonConvertWrapper.DeserializeObject<SGUAndroidProduct>(jsonText);
			if (product != null) {

				// Begin and async markers are swallowed; every other code, including the end
				// marker, reaches the entity with its product.
				if(product.Code == SGUResult.RESULT_ITEM_BEGIN
                    ||product.Code == SGUResult.RESULT_ASYNC){
					return;
				}
				entity.OnProduct(product.Code, product.Data);
			}
		}

		public void OnOrderState(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				SGUOrderState orderState = null;
				// orderState is filled only for RESULT_ITEM; other codes reach the entity with
				// null.
				if (json.Code == SGUResult.RESULT_ITEM) {
					orderState = new SGUOrderState();
					if (json.Data.ContainsKey("ProductID")) {
						orderState.ProductID = json.Data["ProductID"].ToString();
					}
					if (json.Data.ContainsKey("State")) {
						orderState.State = json.Data["State"].ToString();
					}
					if (json.Data.ContainsKey("OrderID")) {
						orderState.OrderID = json.Data["OrderID"].ToString();
					}
					if (json.Data.ContainsKey("Message")) {
						orderState.Message = json.Data["Message"].ToString();
					}
				}
				entity.OnOrderState(json.Code, orderState);
			}
		}
		
		public void OnTreasureList(string jsonText) {
            Debug.Log("OnTreasureList : " + jsonText);
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			try {
				// Both the raw text and the parsed envelope are passed on, and exceptions from the
				// entity are logged here.
				if (json != null && json.Code == SGUResult.RESULT_ITEM && json.Data != null) {
					entity.OnTreasureList(jsonText, json);
				} 
			} catch (Exception ex) {
				Debug.Log("SGUCallback OnTreaureList: " + ex);
			}
		}

		public void OnRemoteLog(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				entity.OnRemoteLog(json.Code);
			}
		}
		
		public void OnRemoteLogValue(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				string key = null;
				int val = 0;
				string msg = string.Empty;
				// When the code is not RESULT_ITEM or a key is missing, the entity receives a null
				// key, 0 and an empty message.
				if (json.Code == SGUResult.RESULT_ITEM) {
					if (json.Data.ContainsKey("Key")) {
						key = json.Data["Key"].ToString();
					}
					if (json.Data.ContainsKey("Value")) {
						val = int.Parse(json.Data["Value"].ToString());
					}
					if (json.Data.ContainsKey("Msg")) {
						msg = json.Data["Msg"].ToString();
					}
				}
				entity.OnRemoteLogValue(json.Code, key, val, msg);
			}
		}

		public void OnStartGame(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				entity.OnStartGame(json.Code);
			}
		}

		public void OnStopGame(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				entity.OnStopGame(json.Code);
			}
		}

		public void OnExtMethod(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				// Created before the code check, so the entity always gets a non-null result, left
				// empty unless the code is RESULT_ITEM.
				SGUExtMethodResult result = new SGUExtMethodResult();
				if (json.Code == SGUResult.RESULT_ITEM) {
					if (json.Data.ContainsKey("Cookie")) {
						result.Cookie = json.Data["Cookie"].ToString();
					}
					if (json.Data.ContainsKey("Code")) {
						result.Code = int.Parse(json.Data["Code"].ToString());
					}
					if (json.Data.ContainsKey("Message")) {
						result.Message = json.Data["Message"].ToString();
					}
				}
				entity.OnExtMethod(json.Code, result);
			}
		}

		/// <summary>
		/// The text is not parsed; the entity is notified unconditionally.
		/// </summary>
		public void OnExitCancelled(string jsonText) {
			entity.OnExitCancelled();
		}

		public void OnShareScreen(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				string file = string.Empty;
				// file stays empty unless the code is RESULT_OK and the reply names a File.
				if (json.Code == SGUResult.RESULT_OK) {
					if (json.Data.ContainsKey("File")) {
						file = json.Data["File"].ToString();
					}
				}
				entity.OnShareScreen(json.Code, file);
			}
		}
		
		public void OnFuncRequest(string jsonText) {
			SGUCallbackJSON json = parseCallbackJSON(jsonText); 
			if (json != null) {
				string func = null;
				string id = null;
				string arg = null;
				// func, id and arg are filled only for RESULT_FUNC_REQUEST; otherwise the entity
				// receives three nulls.
				if (json.Code == SGUResult.RESULT_FUNC_REQUEST) {
					if (json.Data.ContainsKey("Func")) {
						func = json.Data["Func"].ToString();
					}
					if (json.Data.ContainsKey("Id")) {
						id = json.Data["Id"].ToString();
					}
					if (json.Data.ContainsKey("Arg")) {
						arg = json.Data["Arg"].ToString();
					}
				}
				entity.OnFuncRequest(json.Code, func, id, arg);
			}
		}
	}
}
