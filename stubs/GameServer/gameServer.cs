// Stand-in for the game's own HTTP server (it cannot be had): serves, from memory and gameServer.json, the paths the scripts in src/ call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class gameServer
	{
		public string address;
		// Fault hooks for tests.
		public string version;
		public int notice;
		public HashSet<string> down = new HashSet<string>();

		class Message { public string code; public long time; public Dictionary<string, string> msg; public int type, value, status; }

		class Player
		{
			public string code, id, name, lang = "GO", image = "";
			public int gold, cash, ap, apReported, level = 1, exp, score, totalScore, abilityCode;
			public long apTime;
			public int[] ability = new int[4];
			public Dictionary<int, int> stats = new Dictionary<int, int>();
			public SortedDictionary<int, int> inven = new SortedDictionary<int, int>();
			public Dictionary<int, int> round = new Dictionary<int, int>();
			public List<Message> messages = new List<Message>();
			public List<string> friends = new List<string>();
			public Dictionary<string, long> sent = new Dictionary<string, long>();
		}

		static readonly string[] itemFields = { "Idx", "Type", "Group", "Level", "DropRate", "AppIdx1", "AppIdx2", "AppIdx3", "AppCount1", "AppCount2", "AppCount3", "AppValue1", "Cash", "Price", "Name", "Summary", "ItemName", "ItemSummary", "GainLevel" };
		static readonly HashSet<string> userPaths = new HashSet<string> { "/user/get", "/user/data", "/ranking/world", "/ranking/facebook", "/game/ingame", "/game/outgame",
			"/purchase/actionpoint/get", "/purchase/actionpoint/set", "/purchase/gold/set", "/purchase/crystal/set", "/purchase/item/set", "/purchase/gacha/set",
			"/item/ability", "/message/get", "/message/drop", "/request/reward", "/request/present" };
		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		JsonElement data;
		SortedDictionary<int, Dictionary<string, string>> items = new SortedDictionary<int, Dictionary<string, string>>();
		List<Player> players = new List<Player>();
		HttpListener listener;
		Thread thread;
		readonly object gate = new object();
		readonly Random random = new Random();
		double clockOffset;
		int codeCount = 100000, messageCount = 0;
		int maxPoint, recharge, expPerLevel, sendSeconds;

		public static gameServer start()
		{
			gameServer s = new gameServer();
			s.load();
			s.listen();
			return s;
		}

		public void stop()
		{
			if (listener == null) return;
			try { listener.Stop(); listener.Close(); } catch (Exception) { }
			listener = null;
			thread.Join(2000);
		}

		// Moves the server's clock forward (action points recharge on it), for the host and tests.
		public void advance(double seconds)
		{
			lock (gate) clockOffset += seconds;
		}

		long now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (long)clockOffset; }

		void load()
		{
			string file = Path.Combine(AppContext.BaseDirectory, "gameServer.json");
			if (!File.Exists(file)) file = Path.Combine(Path.GetDirectoryName(typeof(gameServer).Assembly.Location), "gameServer.json");
			data = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
			version = data.GetProperty("version").GetString();
			maxPoint = data.GetProperty("maxActionPoint").GetInt32();
			recharge = data.GetProperty("rechargeSeconds").GetInt32();
			expPerLevel = data.GetProperty("expPerLevel").GetInt32();
			sendSeconds = data.GetProperty("sendSeconds").GetInt32();
			foreach (JsonProperty p in data.GetProperty("items").EnumerateObject())
			{
				Dictionary<string, string> item = new Dictionary<string, string>();
				foreach (JsonProperty f in p.Value.EnumerateObject()) item[f.Name] = text(f.Value);
				item["Idx"] = p.Name;
				items[int.Parse(p.Name)] = item;
			}
			foreach (JsonElement e in data.GetProperty("players").EnumerateArray())
			{
				Player p = newPlayer(e.GetProperty("USRID").GetString(), e.GetProperty("Name").GetString(), e.GetProperty("Lang").GetString());
				p.messages.Clear();
				p.level = e.GetProperty("Level").GetInt32();
				p.score = e.GetProperty("Score").GetInt32();
				p.totalScore = e.GetProperty("TotalScore").GetInt32();
			}
		}

		static string text(JsonElement e) { return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText(); }

		void listen()
		{
			for (int tries = 0; ; tries++)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try { listener.Start(); address = "http://127.0.0.1:" + port; break; }
				catch (HttpListenerException) { listener.Close(); if (tries >= 5) throw; }
			}
			thread = new Thread(serve) { IsBackground = true, Name = "gameServer" };
			thread.Start();
		}

		void serve()
		{
			HttpListener l = listener;
			while (l.IsListening)
			{
				HttpListenerContext c;
				try { c = l.GetContext(); } catch (Exception) { break; }
				try { answer(c); } catch (Exception) { try { c.Response.Abort(); } catch (Exception) { } }
			}
		}

		void answer(HttpListenerContext c)
		{
			string path = c.Request.Url.AbsolutePath.TrimEnd('/');
			Dictionary<string, string> form = new Dictionary<string, string>();
			parseForm(c.Request.Url.Query.TrimStart('?'), form);
			if (c.Request.HasEntityBody)
				using (StreamReader r = new StreamReader(c.Request.InputStream, Encoding.UTF8)) parseForm(r.ReadToEnd(), form);
			int status = 200;
			string body;
			lock (gate)
			{
				if (down.Contains(path)) { status = 500; body = "server error"; }
				else
				{
					object reply = route(path, form);
					if (reply == null) { status = 404; body = json(new object[] { 0, "ERROR PATH" }); }
					else body = json(reply);
				}
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			c.Response.StatusCode = status;
			c.Response.ContentType = "application/json; charset=utf-8";
			c.Response.ContentLength64 = bytes.Length;
			c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			c.Response.Close();
		}

		static void parseForm(string s, Dictionary<string, string> form)
		{
			foreach (string pair in s.Split('&'))
			{
				if (pair == string.Empty) continue;
				int eq = pair.IndexOf('=');
				string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				form[k] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}

		static string json(object o) { return JsonSerializer.Serialize(o, jsonOptions); }

		static string field(Dictionary<string, string> f, string k) { string v; return f.TryGetValue(k, out v) && v != null ? v : string.Empty; }

		static int number(string s) { int n; return int.TryParse(s, out n) ? n : 0; }

		// Fields named like "item[67]": id -> value.
		static Dictionary<string, string> bracket(Dictionary<string, string> f, string name)
		{
			Dictionary<string, string> r = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> kv in f)
				if (kv.Key.StartsWith(name + "[") && kv.Key.EndsWith("]")) r[kv.Key.Substring(name.Length + 1, kv.Key.Length - name.Length - 2)] = kv.Value;
			return r;
		}

		static object[] fail(string why) { return new object[] { 0, why }; }

		object route(string path, Dictionary<string, string> f)
		{
			switch (path)
			{
				case "/check/status": return notice != 0 ? new object[] { 0, notice } : new object[] { 1, version };
				case "/check/identify": { Player p = byId(field(f, "USRID")); return p != null ? new object[] { 1, p.code } : new object[] { 0 }; }
				case "/check/access": return access(f);
				case "/refer/stage": return new object[] { 1, stages() };
				case "/cdata/stage": return stages();
				case "/refer/item": return new object[] { 1, itemTable(field(f, "lang")) };
				case "/cdata/item": return itemTable(field(f, "lang"));
				case "/check/user": return checkUser(f);
			}
			if (!userPaths.Contains(path)) return null;
			Player me = byCode(field(f, "USRCODE"));
			if (me == null) return fail("ERROR USER");
			refresh(me);
			switch (path)
			{
				case "/user/get": return new object[] { 1, userData(me) };
				case "/user/data": return userDataSet(me, f);
				case "/ranking/world": return worldRanking(me);
				case "/ranking/facebook": return friendRanking(me, f);
				case "/game/ingame": return inGame(me, f);
				case "/game/outgame": return outGame(me, f);
				case "/purchase/actionpoint/get": { int added = Math.Max(0, me.ap - me.apReported); me.apReported = me.ap; return new object[] { 1, 0, added, apSeconds(me) }; }
				case "/purchase/actionpoint/set": return buyProduct(me, field(f, "ID"), "POINT");
				case "/purchase/gold/set": return buyProduct(me, field(f, "ID"), "GOLD");
				case "/purchase/crystal/set":
					JsonElement amount;
					if (!data.GetProperty("products").TryGetProperty(field(f, "ID"), out amount)) return fail("ERROR PRODUCT");
					me.cash += amount.GetInt32();
					return new object[] { 1, balances(me) };
				case "/purchase/item/set": return buyItem(me, number(field(f, "ID")), Math.Max(1, number(field(f, "COUNT"))));
				case "/purchase/gacha/set": return gacha(me);
				case "/item/ability": return ability(me, field(f, "ITEMID"));
				case "/message/get": return new object[] { 1, me.messages.Select(m => messageRow(m, field(f, "LANG"))).ToArray() };
				case "/message/drop": return me.messages.RemoveAll(m => m.code == field(f, "CODE")) > 0 ? new object[] { 1 } : fail("ERROR CODE");
				case "/request/reward": return reward(me, field(f, "CODE"));
				case "/request/present": return present(me, find(field(f, "TUSRCODE")) ?? find(field(f, "FBCODE")));
			}
			return null;
		}

		Player byId(string id) { return id == string.Empty ? null : players.FirstOrDefault(p => p.id == id); }
		Player byCode(string code) { return code == string.Empty ? null : players.FirstOrDefault(p => p.code == code); }
		Player find(string codeOrId) { return byCode(codeOrId) ?? byId(codeOrId); }

		Player newPlayer(string id, string name, string lang)
		{
			JsonElement start = data.GetProperty("start");
			Player p = new Player { id = id, name = name, lang = lang == string.Empty ? "GO" : lang, code = "U" + (++codeCount) };
			p.gold = start.GetProperty("Gold").GetInt32();
			p.cash = start.GetProperty("Cash").GetInt32();
			p.ap = p.apReported = start.GetProperty("ActionPoint").GetInt32();
			p.apTime = now();
			foreach (JsonElement u in data.GetProperty("upgrades").EnumerateArray()) p.stats[u.GetInt32()] = 0;
			foreach (JsonElement g in data.GetProperty("gifts").EnumerateArray()) p.messages.Insert(0, newMessage(g, null));
			players.Add(p);
			return p;
		}

		Message newMessage(JsonElement gift, string from)
		{
			Message m = new Message { code = "M" + (++messageCount), time = now(), type = gift.GetProperty("Type").GetInt32(), value = gift.GetProperty("Value").GetInt32(), msg = new Dictionary<string, string>() };
			foreach (JsonProperty t in gift.GetProperty("Msg").EnumerateObject()) m.msg[t.Name] = string.Format(t.Value.GetString(), from);
			return m;
		}

		object access(Dictionary<string, string> f)
		{
			string id = field(f, "USRID"), name = field(f, "USRNAME").Trim();
			Player p = byId(id);
			if (p != null) return new object[] { 1, p.code };
			if (name == string.Empty || name.Length > 16 || id == string.Empty) return fail("ERROR NICK");
			if (players.Any(o => string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase))) return fail("ERROR USENICK");
			return new object[] { 1, newPlayer(id, name, field(f, "USRLANG")).code };
		}

		Dictionary<string, string> stages()
		{
			Dictionary<string, string> r = new Dictionary<string, string>();
			foreach (JsonProperty s in data.GetProperty("stages").EnumerateObject()) r[s.Name] = s.Value.GetString();
			return r;
		}

		Dictionary<string, Dictionary<string, string>> itemTable(string lang)
		{
			Dictionary<string, Dictionary<string, string>> r = new Dictionary<string, Dictionary<string, string>>();
			foreach (KeyValuePair<int, Dictionary<string, string>> kv in items)
			{
				Dictionary<string, string> row = new Dictionary<string, string>();
				foreach (string k in itemFields) row[k] = itemField(kv.Value, k, lang);
				r[kv.Key.ToString()] = row;
			}
			return r;
		}

		// A missing field is "0", except Group (the item's own number), Name and Summary (per language, else English) and ItemName/ItemSummary (the same texts).
		static string itemField(Dictionary<string, string> item, string k, string lang)
		{
			string v;
			if (k == "ItemName" || k == "ItemSummary") k = k.Substring(4);
			if ((k == "Name" || k == "Summary") && item.TryGetValue(k + "_" + lang, out v)) return v;
			if (item.TryGetValue(k, out v)) return v;
			if (k == "Group") return item["Idx"];
			return k == "Name" || k == "Summary" ? string.Empty : "0";
		}

		int itemInt(int idx, string k) { return items.ContainsKey(idx) ? number(itemField(items[idx], k, "EN")) : 0; }
		string itemType(int idx) { return items.ContainsKey(idx) ? items[idx]["Type"] : string.Empty; }

		// Action points: one per recharge period while below the maximum.
		void refresh(Player p)
		{
			if (p.ap >= maxPoint) { p.apTime = now(); return; }
			long n = (now() - p.apTime) / recharge;
			if (n <= 0) return;
			p.ap = (int)Math.Min(maxPoint, p.ap + n);
			p.apTime = p.ap >= maxPoint ? now() : p.apTime + n * recharge;
		}

		int apSeconds(Player p) { return p.ap >= maxPoint ? -1 : (int)(recharge - (now() - p.apTime)); }

		object[] balances(Player p)
		{
			p.apReported = p.ap;
			return new object[] { p.cash, p.gold, p.ap, apSeconds(p) };
		}

		Dictionary<string, string> inventory(Player p) { return p.inven.ToDictionary(kv => kv.Key.ToString(), kv => kv.Value.ToString()); }

		void addItem(Player p, int idx, int n)
		{
			int have;
			p.inven.TryGetValue(idx, out have);
			if (have + n > 0) p.inven[idx] = have + n;
			else p.inven.Remove(idx);
		}

		object userData(Player p)
		{
			p.apReported = p.ap;
			Dictionary<string, string> info = new Dictionary<string, string> {
				{ "Name", p.name }, { "Gold", p.gold.ToString() }, { "Cash", p.cash.ToString() }, { "CharIdx", "1" }, { "ImageUrl", p.image }, { "Lang", p.lang },
				{ "ActionPoint", p.ap.ToString() }, { "ActionPointDate", apSeconds(p).ToString() }, { "Score", p.score.ToString() }, { "TotalScore", p.totalScore.ToString() } };
			Dictionary<string, string> ch = new Dictionary<string, string> {
				{ "AbilityCode", p.abilityCode.ToString() }, { "AbilityStatus1", p.ability[1].ToString() }, { "AbilityStatus2", p.ability[2].ToString() }, { "AbilityStatus3", p.ability[3].ToString() },
				{ "Level", p.level.ToString() }, { "Exp", p.exp.ToString() } };
			int s = 1;
			foreach (JsonElement u in data.GetProperty("upgrades").EnumerateArray()) ch["Stat" + (s++)] = p.stats[u.GetInt32()].ToString();
			object item = p.inven.Count > 0 ? inventory(p) : (object)"false";
			return new Dictionary<string, object> { { "info", info }, { "char", new Dictionary<string, object> { { "1", ch } } }, { "item", item } };
		}

		// Social sign-in: the player keyed by the social id (made on first sign-in) and which of its friends play.
		object checkUser(Dictionary<string, string> f)
		{
			string id = field(f, "USRID");
			if (id == string.Empty) return fail("ERROR USER");
			Player p = byId(id);
			if (p == null)
			{
				string name = field(f, "name").Replace(" ", string.Empty);
				if (name == string.Empty) name = "Player";
				string unique = name;
				for (int i = 2; players.Any(o => string.Equals(o.name, unique, StringComparison.OrdinalIgnoreCase)); i++) unique = name + i;
				p = newPlayer(id, unique, "GO");
			}
			p.friends = field(f, "fd").Split(':').Where(x => x != string.Empty && x != id).Distinct().ToList();
			Dictionary<string, string> fd = new Dictionary<string, string>();
			foreach (string fid in p.friends)
			{
				Player o = byId(fid);
				if (o != null) fd[fd.Count.ToString()] = o.code;
			}
			return new Dictionary<string, object> { { "fd", fd } };
		}

		object userDataSet(Player me, Dictionary<string, string> f)
		{
			if (field(f, "USRIMAGE") != string.Empty) me.image = field(f, "USRIMAGE");
			foreach (string code in field(f, "FD").Split(':'))
			{
				Player o = byCode(code);
				if (o != null && o != me && !me.friends.Contains(o.id)) me.friends.Add(o.id);
			}
			return new object[] { 1 };
		}

		object worldRanking(Player me)
		{
			List<Player> top = players.Where(p => p.score > 0).OrderByDescending(p => p.score).ThenBy(p => p.code).Take(50).ToList();
			int rank = me.score > 0 ? players.Count(p => p.score > me.score) + 1 : 0;
			object[] mine = { me.name, me.level.ToString(), me.lang, me.score.ToString(), rank.ToString() };
			object[] list = top.Select(p => (object)new object[] { p.name, p.level.ToString(), p.lang, p.score.ToString() }).ToArray();
			return new object[] { 1, new object[] { mine, list } };
		}

		bool canSend(Player me, Player to)
		{
			long t;
			return to != me && !(me.sent.TryGetValue(to.code, out t) && now() - t < sendSeconds);
		}

		object friendRanking(Player me, Dictionary<string, string> f)
		{
			HashSet<string> ids = new HashSet<string>(bracket(f, "TG").Values);
			List<Player> list = players.Where(p => p == me || ids.Contains(p.id) && me.friends.Contains(p.id)).OrderByDescending(p => p.score).ThenBy(p => p.code).ToList();
			object[] rows = list.Select(p => (object)new object[] { p.code, p.id, p.name, p.level.ToString(), p.image, p.score.ToString(), canSend(me, p) ? "1" : "0" }).ToArray();
			return new object[] { 1, new object[] { rows } };
		}

		// A round costs one action point; the use-items taken into it leave the inventory until /game/outgame returns the unused ones.
		object inGame(Player me, Dictionary<string, string> f)
		{
			if (me.ap <= 0) return fail("ERROR POINT");
			Dictionary<int, int> take = new Dictionary<int, int>();
			foreach (KeyValuePair<string, string> kv in bracket(f, "item"))
			{
				int idx = number(kv.Key), n = Math.Abs(number(kv.Value)), have;
				me.inven.TryGetValue(idx, out have);
				if (itemType(idx) != "USE" || n > have) return fail("ERROR ITEM");
				take[idx] = n;
			}
			if (me.ap >= maxPoint) me.apTime = now();
			me.ap--;
			me.round.Clear();
			foreach (KeyValuePair<int, int> kv in take) { addItem(me, kv.Key, -kv.Value); me.round[kv.Key] = kv.Value; }
			return new object[] { 1, balances(me) };
		}

		object outGame(Player me, Dictionary<string, string> f)
		{
			int s = Math.Max(0, number(field(f, "S"))), g = Math.Max(0, number(field(f, "G"))), e = Math.Max(0, number(field(f, "E")));
			foreach (KeyValuePair<string, string> kv in bracket(f, "I"))
			{
				int idx = number(kv.Key), taken;
				me.round.TryGetValue(idx, out taken);
				addItem(me, idx, Math.Min(taken, Math.Max(0, number(kv.Value))));
			}
			me.round.Clear();
			me.gold += g;
			me.exp += e;
			while (me.exp >= me.level * expPerLevel) { me.exp -= me.level * expPerLevel; me.level++; }
			me.totalScore += s;
			me.score = Math.Max(me.score, s);
			object[] b = balances(me);
			return new object[] { 1, new object[] { b[0], b[1], b[2], b[3], me.level, me.exp, me.totalScore, inventory(me) } };
		}

		// Gold and action point products, paid in crystals.
		object buyProduct(Player me, string id, string type)
		{
			int idx = number(id);
			if (itemType(idx) != type) return fail("ERROR ITEM");
			int cost = itemInt(idx, "Cash");
			if (cost > me.cash) return fail("ERROR CRYSTAL");
			me.cash -= cost;
			if (type == "GOLD") me.gold += itemInt(idx, "AppValue1");
			else me.ap += itemInt(idx, "AppValue1");
			return new object[] { 1, balances(me) };
		}

		// Shop items: use and shop items add to the inventory, an upgrade raises its group's stat level by one.
		object buyItem(Player me, int idx, int count)
		{
			string type = itemType(idx);
			if (type != "USE" && type != "SHOP" && type != "UP") return fail("ERROR ITEM");
			if (itemInt(idx, "GainLevel") > me.level) return fail("ERROR LEVEL");
			int group = itemInt(idx, "Group");
			if (type == "UP")
			{
				count = 1;
				if (!me.stats.ContainsKey(group) || itemInt(idx, "Level") != me.stats[group] + 1) return fail("ERROR ITEM");
			}
			int cash = itemInt(idx, "Cash") * count, gold = cash > 0 ? 0 : itemInt(idx, "Price") * count;
			if (cash > me.cash) return fail("ERROR CRYSTAL");
			if (gold > me.gold) return fail("ERROR GOLD");
			me.cash -= cash;
			me.gold -= gold;
			if (type == "UP") me.stats[group]++;
			else addItem(me, idx, count);
			return new object[] { 1, balances(me) };
		}

		object gacha(Player me)
		{
			int price = itemInt(data.GetProperty("gacha").GetInt32(), "Cash");
			if (price > me.cash) return fail("ERROR CRYSTAL");
			me.cash -= price;
			List<JsonProperty> prizes = data.GetProperty("prizes").EnumerateObject().ToList();
			int roll = random.Next(prizes.Sum(p => p.Value.GetProperty("Weight").GetInt32()));
			JsonProperty won = prizes.Last();
			foreach (JsonProperty p in prizes)
			{
				roll -= p.Value.GetProperty("Weight").GetInt32();
				if (roll < 0) { won = p; break; }
			}
			string gain = won.Value.GetProperty("Gain").GetString();
			int n = won.Value.GetProperty("Count").GetInt32();
			if (gain == "Gold") me.gold += n;
			else if (gain == "ActionPoint") me.ap += n;
			else addItem(me, number(gain), n);
			object[] b = balances(me);
			return new object[] { 1, new object[] { b[0], b[1], b[2], b[3], int.Parse(won.Name), inventory(me) } };
		}

		// Abilities: buying one (crystals) makes it owned; choosing an owned one makes it the active one.
		object ability(Player me, string itemId)
		{
			JsonElement slot;
			if (!data.GetProperty("abilities").TryGetProperty(itemId, out slot)) return fail("ERROR ITEM");
			int n = slot.GetInt32();
			if (me.ability[n] == 0)
			{
				int cost = itemInt(number(itemId), "Cash");
				if (cost > me.cash) return fail("ERROR CRYSTAL");
				me.cash -= cost;
				me.ability[n] = 1;
			}
			me.abilityCode = n;
			return new object[] { 1, new object[] { me.cash, me.gold } };
		}

		object messageRow(Message m, string lang)
		{
			string msg;
			if (!m.msg.TryGetValue(lang, out msg)) m.msg.TryGetValue("EN", out msg);
			return new Dictionary<string, string> {
				{ "MCODE", m.code }, { "Late", DateTimeOffset.FromUnixTimeSeconds(m.time).ToLocalTime().ToString("yyyy-MM-dd HH:mm") }, { "Msg", msg ?? string.Empty },
				{ "Type", m.type.ToString() }, { "Value", m.value.ToString() }, { "Status", m.status.ToString() } };
		}

		// Claims a crystal (1), action point (2) or gold (3) gift.
		object reward(Player me, string code)
		{
			Message m = me.messages.FirstOrDefault(x => x.code == code);
			if (m == null || m.status != 0 || m.type < 1 || m.type > 3) return fail("ERROR CODE");
			if (m.type == 1) me.cash += m.value;
			else if (m.type == 2) me.ap += m.value;
			else me.gold += m.value;
			m.status = 1;
			me.apReported = me.ap;
			return new object[] { 1, new object[] { me.cash, me.gold, me.ap } };
		}

		// A gift to another player, once a day: an action point, or gold to a player who has no score yet.
		object present(Player me, Player to)
		{
			if (to == null || to == me) return fail("ERROR USER");
			if (!canSend(me, to)) return fail("ERROR SEND");
			to.messages.Insert(0, newMessage(data.GetProperty("presents").GetProperty(to.score > 0 ? "point" : "gold"), me.name));
			me.sent[to.code] = now();
			return new object[] { 1 };
		}
	}
}
