// Part of the stand-in web server (see Program.cs): stands in for the Box.net 1.0 service that
// 001_DranefenBoxNetServices calls. Under /boxnet/ it serves
//   api/1.0/rest?action=...            the REST calls of BoxNetConnector (XML replies),
//   api/1.0/auth/{ticket}              the sign-in page a ticket is authorized on,
//   api/1.0/upload/{token}/{folder}    the multipart upload of BoxNetFileUploader,
//   api/1.0/download/{token}/{file}    a stored file,
//   files/0/f/{folder}                 a folder's web page.
// Accounts, tokens and the folder tree are kept in <store>/state.xml; every folder is a directory
// and every file a file under <store>/<login>/, by the names they have in the tree.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace Dranefen.Stubs
{
	internal sealed class BoxNetService : IService
	{
		private sealed class Account
		{
			public string Login, PasswordHash;
			public long RootId;
			public List<string> Friends = new List<string>();
		}

		private sealed class Node
		{
			public long Id, ParentId, Created, Updated;
			public bool IsFolder, Shared;
			public string Owner, Name, PublicName = "", Description = "";
			public List<string> Tags = new List<string>();
		}

		private readonly string storeDir;
		private readonly object sync = new object();
		private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();	// token -> login
		private readonly Dictionary<string, string> tickets = new Dictionary<string, string>();	// ticket -> login once signed in
		private readonly Dictionary<long, Node> nodes = new Dictionary<long, Node>();
		private readonly Dictionary<string, long> tagIds = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
		private long nextId = 1000;

		public BoxNetService(string storeDir)
		{
			this.storeDir = storeDir;
			Directory.CreateDirectory(storeDir);
			Load();
		}

		public string Prefix
		{
			get { return "/boxnet/"; }
		}

		public void Handle(HttpListenerContext context, string path)
		{
			string[] segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			lock (sync)
			{
				if (path == "api/1.0/rest")
					Rest(context, HttpUtility.ParseQueryString(context.Request.Url.Query, Encoding.UTF8));
				else if (path.StartsWith("api/1.0/auth/") && segments.Length == 4)
					SignInPage(context, segments[3]);
				else if (path.StartsWith("api/1.0/upload/") && segments.Length == 5)
					Upload(context, segments[3], segments[4]);
				else if (path.StartsWith("api/1.0/download/") && segments.Length == 5)
					Download(context, segments[3], segments[4]);
				else if (path.StartsWith("files/0/f/") && segments.Length == 4)
					FolderPage(context, segments[3]);
				else
					Program.Reply(context, 404, "text/plain", "Unknown Box.net address: " + path);
			}
		}

		#region REST

		private void Rest(HttpListenerContext context, NameValueCollection query)
		{
			XElement[] content;
			string status = RestAction(query, out content);
			XElement response = new XElement("response", new XElement("status", status));
			if (content != null)
				response.Add(content);
			Program.Reply(context, 200, "text/xml", response.ToString());
		}

		private string RestAction(NameValueCollection q, out XElement[] content)
		{
			content = null;
			string action = q["action"];
			if (string.IsNullOrEmpty(q["api_key"]))
				return "e_invalid_api_key";
			switch (action)
			{
				case "get_ticket":
					string ticket = NewKey(32);
					tickets[ticket] = null;
					content = new[] { new XElement("ticket", ticket) };
					return "get_ticket_ok";
				case "get_auth_token":
					string login;
					if (q["ticket"] == null || !tickets.TryGetValue(q["ticket"], out login))
						return "e_no_such_ticket";
					if (login == null)
						return "e_failed_auth";	// nobody signed in on the ticket's page yet
					tickets.Remove(q["ticket"]);
					content = NewToken(accounts[login]);
					return "get_auth_token_ok";
				case "register_new_user":
					if (string.IsNullOrEmpty(q["login"]) || !q["login"].Contains("@"))
						return "e_invalid_email";
					if (string.IsNullOrEmpty(q["password"]))
						return "e_no_password";
					if (accounts.ContainsKey(q["login"]))
						return "username_already_taken";
					content = NewToken(CreateAccount(q["login"], q["password"]));
					return "new_user_auth_ok";
				case "verify_registration_email":
					return accounts.ContainsKey(q["login"] ?? "") ? "s_email_exists" : "e_email_not_registered";
			}

			if (string.IsNullOrEmpty(q["auth_token"]))
				return "e_no_auth_token";
			string owner;
			if (!tokens.TryGetValue(q["auth_token"], out owner))
				return "e_invalid_auth_token";
			Account account = accounts[owner];
			Node node, folder;
			string error;

			switch (action)
			{
				case "logout":
					tokens.Remove(q["auth_token"]);
					Save();
					return "logout_ok";

				case "get_account_tree":
					string[] parameters = q.GetValues("params[]") ?? new string[0];
					if ((folder = FindNode(account, "folder", q["folder_id"], "e_listing_wrong_params_folder_id", out error)) == null)
						return error;
					content = new[] { new XElement("tree", FolderXml(account, folder, parameters.Contains("onelevel") ? 1 : int.MaxValue, !parameters.Contains("nofiles"))) };
					return "listing_ok";

				case "create_folder":
					if (string.IsNullOrEmpty(q["name"]))
						return "e_create_wrong_params";
					if ((folder = FindNode(account, "folder", q["parent_id"], "e_create_wrong_params", out error)) == null)
						return error;
					node = Child(folder, q["name"]) ?? AddNode(account, folder, q["name"], true);
					if (q["share"] == "1")
						Share(node);
					Save();
					content = new[] { new XElement("folder",
						new XElement("folder_id", ApiId(account, node)),
						new XElement("folder_name", node.Name),
						new XElement("folder_type_id", 0),
						new XElement("parent_folder_id", ApiId(account, nodes[node.ParentId])),
						new XElement("shared", node.Shared ? 1 : 0),
						new XElement("public_name", node.PublicName),
						new XElement("user_id", account.RootId)) };
					return "create_ok";

				case "rename":
					if ((node = FindNode(account, q["target"], q["target_id"], "e_rename_node_no_rights", out error)) == null)
						return error;
					if (node.Id == account.RootId || string.IsNullOrEmpty(q["new_name"]))
						return "e_rename_node_no_rights";
					string oldPath = DiskPath(node);
					node.Name = q["new_name"];
					MoveOnDisk(node, oldPath);
					return "s_node_renamed";

				case "move":
					if ((node = FindNode(account, q["target"], q["target_id"], "e_move_wrong_params", out error)) == null)
						return error;
					if ((folder = FindNode(account, "folder", q["destination_id"], "e_move_wrong_params", out error)) == null)
						return error;
					for (Node up = folder; up != null; up = up.ParentId == 0 ? null : nodes[up.ParentId])
						if (up == node)
							return "e_no_move_permissions";	// into itself or below itself
					string fromPath = DiskPath(node);
					node.ParentId = folder.Id;
					MoveOnDisk(node, fromPath);
					return "s_move_node";

				case "delete":
					if ((node = FindNode(account, q["target"], q["target_id"], "e_delete_wrong_params", out error)) == null)
						return error;
					if (node.Id == account.RootId)
						return "e_cannot_delete_source_folder";
					if (node.IsFolder)
						Directory.Delete(DiskPath(node), true);
					else
						File.Delete(DiskPath(node));
					foreach (Node gone in Below(node).ToList())
						nodes.Remove(gone.Id);
					Save();
					return "s_node_deleted";

				case "public_share":
					if ((node = FindNode(account, q["target"], q["target_id"], "e_public_share_wrong_params", out error)) == null)
						return error;
					if ((q.GetValues("emails[]") ?? new string[0]).Any(e => !e.Contains("@")))
						return "e_invalid_email";
					Share(node);
					Save();
					content = new[] { new XElement("public_name", node.PublicName) };
					return "s_shared";

				case "public_unshare":
					if ((node = FindNode(account, q["target"], q["target_id"], "e_public_share_wrong_params", out error)) == null)
						return error;
					if (!node.Shared)
						return "e_unshare_not_shared";
					node.Shared = false;
					node.PublicName = "";
					Save();
					return "s_unshared";

				case "private_share":
					if ((node = FindNode(account, q["target"], q["target_id"], "e_private_share_wrong_params", out error)) == null)
						return error;
					string[] emails = q.GetValues("emails[]") ?? new string[0];
					if (emails.Length == 0 || emails.Any(e => !e.Contains("@")))
						return "e_private_share_wrong_params";
					if (emails.Any(e => string.Equals(e, account.Login, StringComparison.OrdinalIgnoreCase)))
						return "e_cannot_share_to_yourself";
					AddFriends(account, emails);
					return "s_shared";

				case "add_to_mybox":
					Node source = null;
					long sourceId;
					if (long.TryParse(q["file_id"], out sourceId) && nodes.ContainsKey(sourceId))
						source = nodes[sourceId];
					else if (!string.IsNullOrEmpty(q["public_name"]))
						source = nodes.Values.FirstOrDefault(n => n.Shared && n.PublicName == q["public_name"]);
					if (source == null || source.IsFolder || (!source.Shared && source.Owner != account.Login))
						return "e_add_to_mybox_wrong_params";
					if ((folder = FindNode(account, "folder", q["folder_id"], "e_add_to_mybox_wrong_params", out error)) == null)
						return error;
					byte[] data = File.ReadAllBytes(DiskPath(source));
					node = StoreFile(account, folder, source.Name, data);
					AddTags(node, q.GetValues("tags[]"));
					Save();
					return "addToMyBox_ok";

				case "add_to_tag":
					if ((node = FindNode(account, q["target"], q["target_id"], "e_add_to_tags_wrong_params", out error)) == null)
						return error;
					AddTags(node, q.GetValues("tags[]"));
					Save();
					return "s_tags_updated";

				case "export_tags":
					content = new[] { new XElement("tags", nodes.Values.Where(n => n.Owner == account.Login)
						.SelectMany(n => n.Tags).Distinct(StringComparer.OrdinalIgnoreCase)
						.Select(t => new XElement("tag", new XAttribute("id", tagIds[t]), t))) };
					return "export_tags_ok";

				case "get_file_info":
					if ((node = FindNode(account, "file", q["file_id"], "e_get_file_info_wrong_file", out error)) == null)
						return error == "e_file_not_found" ? "e_get_file_info_wrong_file" : error;
					string path = DiskPath(node);
					string sha1;
					using (SHA1 hash = SHA1.Create())
						sha1 = BitConverter.ToString(hash.ComputeHash(File.ReadAllBytes(path))).Replace("-", "").ToLowerInvariant();
					content = new[] { new XElement("info",
						new XElement("file_id", node.Id),
						new XElement("file_name", node.Name),
						new XElement("folder_id", ApiId(account, nodes[node.ParentId])),
						new XElement("shared", node.Shared ? 1 : 0),
						new XElement("shared_name", node.PublicName),
						new XElement("size", new FileInfo(path).Length),
						new XElement("description", node.Description),
						new XElement("sha1", sha1),
						new XElement("created", node.Created),
						new XElement("updated", node.Updated)) };
					return "s_get_file_info";

				case "set_description":
					if ((node = FindNode(account, q["target"], q["target_id"], "e_set_description_wrong_params", out error)) == null)
						return error;
					node.Description = q["description"] ?? "";
					Save();
					return "s_update_description";

				case "request_friends":
					string[] friends = q.GetValues("emails[]") ?? new string[0];
					if (friends.Length == 0)
						return "e_request_friends_wrong_params";
					if (friends.Any(e => !e.Contains("@")))
						return "e_request_friends_invalid_emails";
					AddFriends(account, friends);
					return "request_friends_ok";

				case "get_friends":
					// A friend has accepted when the friend's own account asked for this one too.
					content = new[] { new XElement("friends", account.Friends.Select(f => new XElement("friend",
						new XElement("name", f.Split('@')[0]),
						new XElement("email", f),
						new XElement("accepted", accounts.ContainsKey(f) && accounts[f].Friends.Contains(account.Login, StringComparer.OrdinalIgnoreCase) ? 1 : 0),
						new XElement("avatar_url", "")))) };
					return "listing_ok";

				default:
					return "no_action";
			}
		}

		#endregion

		#region Sign-in page, upload, download, folder page

		/// <summary>
		/// GET shows the sign-in form for a ticket; POST (login, password) signs in and so
		/// authorizes the ticket. A login not known yet signs up a new account.
		/// </summary>
		private void SignInPage(HttpListenerContext context, string ticket)
		{
			string message = "Sign in to authorize the application.";
			if (!tickets.ContainsKey(ticket))
				message = "This ticket is unknown or already used.";
			else if (context.Request.HttpMethod == "POST")
			{
				NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Program.ReadBody(context.Request)), Encoding.UTF8);
				string login = (form["login"] ?? "").Trim();
				string password = form["password"] ?? "";
				Account account;
				if (!login.Contains("@") || password.Length == 0)
					message = "Enter your e-mail address and a password.";
				else if (accounts.TryGetValue(login, out account) && account.PasswordHash != Hash(password))
					message = "Wrong password.";
				else
				{
					if (account == null)
						account = CreateAccount(login, password);
					tickets[ticket] = account.Login;
					Program.Reply(context, 200, "text/html", "<html><body><p>Signed in as " + HttpUtility.HtmlEncode(account.Login)
						+ ". You can return to the application now.</p></body></html>");
					return;
				}
			}
			Program.Reply(context, 200, "text/html", "<html><body><h3>Box.net stand-in</h3><p>" + HttpUtility.HtmlEncode(message)
				+ "</p><form method=\"post\">E-mail: <input name=\"login\"/> Password: <input name=\"password\" type=\"password\"/>"
				+ " <input type=\"submit\" value=\"Sign in\"/></form></body></html>");
		}

		/// <summary>Stores each file part in the folder; a file of the same name is overwritten.</summary>
		private void Upload(HttpListenerContext context, string token, string folderId)
		{
			List<MultipartPart> parts = Multipart.Parse(context.Request);
			XElement files = new XElement("files");
			string status = "upload_ok";
			string login;
			Node folder = null;
			string error = null;
			if (!tokens.TryGetValue(token, out login))
				status = "not_logged_in";
			else if ((folder = FindNode(accounts[login], "folder", folderId, null, out error)) == null)
				status = error;
			else if (!parts.Any(p => p.FileName != null))
				status = "upload_some_files_failed";
			else
			{
				Account account = accounts[login];
				bool share = parts.Any(p => p.Name == "share" && p.Text == "1");
				foreach (MultipartPart part in parts.Where(p => p.FileName != null))
				{
					Node node = StoreFile(account, folder, Path.GetFileName(part.FileName.Replace('\\', '/')), part.Data);
					if (share)
						Share(node);
					files.Add(new XElement("file", new XAttribute("file_name", node.Name), new XAttribute("id", node.Id),
						new XAttribute("folder_id", ApiId(account, folder)), new XAttribute("shared", node.Shared ? 1 : 0),
						new XAttribute("public_name", node.PublicName)));
				}
				Save();
			}
			XElement response = new XElement("response", new XElement("status", status));
			if (status == "upload_ok")
				response.Add(files);
			Program.Reply(context, 200, "text/xml", response.ToString());
		}

		private void Download(HttpListenerContext context, string token, string fileId)
		{
			string login, error;
			Node node = null;
			if (tokens.TryGetValue(token, out login))
				node = FindNode(accounts[login], "file", fileId, null, out error);
			if (node == null)
				Program.Reply(context, 404, "text/plain", "No such file");
			else
				Program.Reply(context, 200, "application/octet-stream", File.ReadAllBytes(DiskPath(node)));
		}

		/// <summary>Lists a folder (and its files) by its own id, as the web interface would.</summary>
		private void FolderPage(HttpListenerContext context, string folderId)
		{
			long id;
			Node folder;
			if (!long.TryParse(folderId, out id) || !nodes.TryGetValue(id, out folder) || !folder.IsFolder)
			{
				Program.Reply(context, 404, "text/html", "<html><body>No such folder</body></html>");
				return;
			}
			StringBuilder html = new StringBuilder("<html><body><h3>" + HttpUtility.HtmlEncode(folder.Name) + "</h3><ul>");
			foreach (Node child in nodes.Values.Where(n => n.ParentId == folder.Id).OrderBy(n => n.Name))
				html.AppendFormat(child.IsFolder ? "<li><a href=\"{0}\">{1}/</a></li>" : "<li>{1}</li>", child.Id, HttpUtility.HtmlEncode(child.Name));
			Program.Reply(context, 200, "text/html", html.Append("</ul></body></html>").ToString());
		}

		#endregion

		#region Tree

		private Account CreateAccount(string login, string password)
		{
			Account account = new Account { Login = login, PasswordHash = Hash(password) };
			Node root = new Node { Id = nextId++, IsFolder = true, Owner = login, Name = "", Created = Now(), Updated = Now() };
			nodes[root.Id] = root;
			account.RootId = root.Id;
			accounts[login] = account;
			Directory.CreateDirectory(DiskPath(root));
			Save();
			return account;
		}

		private XElement[] NewToken(Account account)
		{
			string token = NewKey(32);
			tokens[token] = account.Login;
			Save();
			long used = nodes.Values.Where(n => n.Owner == account.Login && !n.IsFolder).Sum(n => new FileInfo(DiskPath(n)).Length);
			return new[] { new XElement("auth_token", token), new XElement("user",
				new XElement("login", account.Login), new XElement("email", account.Login),
				new XElement("access_id", account.RootId), new XElement("user_id", account.RootId),
				new XElement("space_used", used)) };
		}

		/// <summary>
		/// The account's node of the given kind ("file"/"folder") and id; folder id 0 is the
		/// account's root. Null with the status to answer when there is none.
		/// </summary>
		private Node FindNode(Account account, string target, string id, string wrongParams, out string error)
		{
			error = null;
			long value;
			if (target != "file" && target != "folder")
				error = wrongParams;
			else if (!long.TryParse(id, out value))
				error = wrongParams ?? "e_" + target + "_not_found";
			else
			{
				Node node;
				if (value == 0 && target == "folder")
					value = account.RootId;
				if (nodes.TryGetValue(value, out node) && node.Owner == account.Login && node.IsFolder == (target == "folder"))
					return node;
				error = "e_" + target + "_not_found";
			}
			return null;
		}

		private static long ApiId(Account account, Node node)
		{
			return node.Id == account.RootId ? 0 : node.Id;
		}

		private Node Child(Node folder, string name)
		{
			return nodes.Values.FirstOrDefault(n => n.ParentId == folder.Id && string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		private Node AddNode(Account account, Node parent, string name, bool isFolder)
		{
			Node node = new Node { Id = nextId++, ParentId = parent.Id, IsFolder = isFolder, Owner = account.Login, Name = name, Created = Now(), Updated = Now() };
			nodes[node.Id] = node;
			if (isFolder)
				Directory.CreateDirectory(DiskPath(node));
			return node;
		}

		private Node StoreFile(Account account, Node folder, string name, byte[] data)
		{
			Node node = Child(folder, name);
			if (node == null || node.IsFolder)
				node = AddNode(account, folder, name, false);
			node.Updated = Now();
			File.WriteAllBytes(DiskPath(node), data);
			return node;
		}

		private IEnumerable<Node> Below(Node node)
		{
			yield return node;
			foreach (Node child in nodes.Values.Where(n => n.ParentId == node.Id).ToList())
				foreach (Node below in Below(child))
					yield return below;
		}

		private XElement FolderXml(Account account, Node folder, int depth, bool withFiles)
		{
			XElement element = new XElement("folder", new XAttribute("id", ApiId(account, folder)), new XAttribute("name", folder.Name),
				new XAttribute("shared", folder.Shared ? 1 : 0), new XAttribute("public_name", folder.PublicName),
				new XAttribute("description", folder.Description));
			List<Node> children = nodes.Values.Where(n => n.ParentId == folder.Id).OrderBy(n => n.Name).ToList();
			if (depth > 0)
				element.Add(new XElement("folders", children.Where(n => n.IsFolder).Select(n => FolderXml(account, n, depth - 1, withFiles))));
			if (withFiles)
				element.Add(new XElement("files", children.Where(n => !n.IsFolder).Select(n => new XElement("file",
					new XAttribute("id", n.Id), new XAttribute("file_name", n.Name), new XAttribute("shared", n.Shared ? 1 : 0),
					new XAttribute("size", new FileInfo(DiskPath(n)).Length), new XAttribute("created", n.Created), new XAttribute("updated", n.Updated)))));
			return element;
		}

		private void Share(Node node)
		{
			if (!node.Shared)
				node.PublicName = NewKey(10);
			node.Shared = true;
		}

		private void AddTags(Node node, string[] tags)
		{
			foreach (string tag in tags ?? new string[0])
			{
				if (!tagIds.ContainsKey(tag))
					tagIds[tag] = nextId++;
				if (!node.Tags.Contains(tag, StringComparer.OrdinalIgnoreCase))
					node.Tags.Add(tag);
			}
		}

		private void AddFriends(Account account, IEnumerable<string> emails)
		{
			foreach (string email in emails)
				if (!account.Friends.Contains(email, StringComparer.OrdinalIgnoreCase))
					account.Friends.Add(email);
			Save();
		}

		#endregion

		#region Disk

		/// <summary>store/login/folder/.../name, following the node's place in the tree.</summary>
		private string DiskPath(Node node)
		{
			List<string> names = new List<string>();
			for (Node n = node; n.ParentId != 0; n = nodes[n.ParentId])
				names.Insert(0, SafeName(n.Name));
			names.Insert(0, SafeName(node.Owner));
			names.Insert(0, storeDir);
			return Path.Combine(names.ToArray());
		}

		private void MoveOnDisk(Node node, string oldPath)
		{
			string newPath = DiskPath(node);
			if (newPath != oldPath)
			{
				if (node.IsFolder)
					Directory.Move(oldPath, newPath);
				else
					File.Move(oldPath, newPath);
			}
			node.Updated = Now();
			Save();
		}

		private static string SafeName(string name)
		{
			foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '/', '\\', ':' }))
				name = name.Replace(c, '_');
			return name == "." || name == ".." ? "_" : name;
		}

		private string StatePath
		{
			get { return Path.Combine(storeDir, "state.xml"); }
		}

		private void Save()
		{
			XElement state = new XElement("state", new XAttribute("next", nextId),
				accounts.Values.Select(a => new XElement("account", new XAttribute("login", a.Login), new XAttribute("password", a.PasswordHash),
					new XAttribute("root", a.RootId), a.Friends.Select(f => new XElement("friend", f)))),
				tokens.Select(t => new XElement("token", new XAttribute("value", t.Key), new XAttribute("login", t.Value))),
				tagIds.Select(t => new XElement("tag", new XAttribute("name", t.Key), new XAttribute("id", t.Value))),
				nodes.Values.Select(n => new XElement("node", new XAttribute("id", n.Id), new XAttribute("parent", n.ParentId),
					new XAttribute("folder", n.IsFolder), new XAttribute("owner", n.Owner), new XAttribute("name", n.Name),
					new XAttribute("shared", n.Shared), new XAttribute("public", n.PublicName), new XAttribute("description", n.Description),
					new XAttribute("created", n.Created), new XAttribute("updated", n.Updated), n.Tags.Select(t => new XElement("tag", t)))));
			state.Save(StatePath);
		}

		private void Load()
		{
			if (!File.Exists(StatePath))
				return;
			XElement state = XElement.Load(StatePath);
			nextId = (long)state.Attribute("next");
			foreach (XElement a in state.Elements("account"))
				accounts[(string)a.Attribute("login")] = new Account { Login = (string)a.Attribute("login"), PasswordHash = (string)a.Attribute("password"),
					RootId = (long)a.Attribute("root"), Friends = a.Elements("friend").Select(f => f.Value).ToList() };
			foreach (XElement t in state.Elements("token"))
				tokens[(string)t.Attribute("value")] = (string)t.Attribute("login");
			foreach (XElement t in state.Elements("tag"))
				tagIds[(string)t.Attribute("name")] = (long)t.Attribute("id");
			foreach (XElement n in state.Elements("node"))
				nodes[(long)n.Attribute("id")] = new Node { Id = (long)n.Attribute("id"), ParentId = (long)n.Attribute("parent"),
					IsFolder = (bool)n.Attribute("folder"), Owner = (string)n.Attribute("owner"), Name = (string)n.Attribute("name"),
					Shared = (bool)n.Attribute("shared"), PublicName = (string)n.Attribute("public"), Description = (string)n.Attribute("description"),
					Created = (long)n.Attribute("created"), Updated = (long)n.Attribute("updated"), Tags = n.Elements("tag").Select(t => t.Value).ToList() };
		}

		#endregion

		private static string NewKey(int length)
		{
			const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
			byte[] random = new byte[length];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				rng.GetBytes(random);
			return new string(random.Select(b => chars[b % chars.Length]).ToArray());
		}

		private static string Hash(string password)
		{
			using (SHA256 sha = SHA256.Create())
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "");
		}

		private static long Now()
		{
			return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		}
	}
}
