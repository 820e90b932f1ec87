// Stand-in for the Parse SDK's ParseUser and ParseInitializeBehaviour: users are stored objects of the
// class "_User" (see ParseObject.cs); signing up stores a new one, logging in finds a stored one by name
// and password. Both become CurrentUser.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseUser : ParseObject
	{
		public static ParseUser CurrentUser { get; private set; }

		public ParseUser() : base("_User") { }

		public string Username
		{
			get { return GetProperty<string>("username"); }
			set { SetProperty<string>(value, "username"); }
		}

		public string Password
		{
			set { SetProperty<string>(value, "password"); }
		}

		/// <summary>Faults when a user of that name is stored already.</summary>
		public Task SignUpAsync()
		{
			return Enqueue<object>(root => {
				if (Find(root, Username) != null) throw new InvalidOperationException("Username " + Username + " already taken");
				SaveNow(root);
				CurrentUser = this;
				return null;
			});
		}

		/// <summary>Faults when no stored user has that name and password.</summary>
		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			return Enqueue(root => {
				ParseUser user = Find(root, username);
				if (user == null || user.GetProperty<string>("password") != password) throw new InvalidOperationException("Invalid login parameters");
				CurrentUser = user;
				return user;
			});
		}

		static ParseUser Find(string root, string username)
		{
			if (!Directory.Exists(Folder(root, "_User"))) return null;
			foreach (string file in Directory.GetFiles(Folder(root, "_User"), "*.json"))
			{
				ParseUser user = CreateWithoutData<ParseUser>(Path.GetFileNameWithoutExtension(file));
				user.Read(root);
				if (user.Username == username) return user;
			}
			return null;
		}
	}

	public class ParseInitializeBehaviour : UnityEngine.MonoBehaviour
	{
		public string applicationID;
		public string dotnetKey;
	}
}
