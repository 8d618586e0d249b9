/*
 * The web-service stand-in's messages, comments and notification marks, as the messages screens,
 * the news feed's item detail and the notifications drawer call them (tables in Store.Messages):
 *   GET  conversations ?access_token   the caller's conversations, latest first, as a bare list
 *                                      (Discussion: _id, discussion, updated)
 *   GET  v1/conversations/{id}         one of the caller's conversations with its participants and
 *                                      messages, oldest first (NewConversationResponse); 404 with no
 *                                      body for another's
 *   POST conversation/send             {access_token, body, recipients[]}: a new conversation of the
 *                                      caller and the recipients; each recipient gets an unviewed
 *                                      "message" notification
 *   POST discuss/comment/{entity}      {access_token, comment}: a comment on "Conversation:{id}" (a
 *                                      reply; the other participants get a "message" notification)
 *                                      or on a news-feed item's entity (CommentResponse with the thread)
 *   GET  notifications/viewed/{ids}    ?access_token: marks the caller's notifications (ids
 *                                      comma-separated) viewed, so notifications/unviewed leaves them out
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace FenrevioServer
{
	public static partial class Server
	{
		static void MapMessages (WebApplication app, Store store, Func<HttpRequest, UserRow> caller)
		{
			app.MapGet ("conversations", (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				var list = store.Conversations (user.Id).Select (c => (JsonNode)new JsonObject {
					["_id"] = c.Id, ["discussion"] = "Conversation:" + c.Id, ["updated"] = c.Updated,
				});
				return Results.Json (new JsonArray (list.ToArray ()));
			});

			app.MapGet ("v1/conversations/{id}", (string id, HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				var conversation = store.FindConversation (id);
				if (conversation == null || !conversation.Participants.Split (',').Contains (user.Id))
					return Results.NotFound ();
				var comments = store.Comments ("Conversation:" + id).Select (c => (JsonNode)new JsonObject {
					["id"] = c.Id, ["user_id"] = c.UserId, ["name"] = NameOf (store, c.UserId), ["text"] = c.Text, ["time"] = c.Time,
				});
				return Results.Json (new JsonObject {
					["id"] = conversation.Id, ["updated"] = conversation.Updated,
					["participants"] = new JsonArray (conversation.Participants.Split (',').Select (p => (JsonNode)p).ToArray ()),
					["comments"] = new JsonArray (comments.ToArray ()),
				});
			});

			app.MapPost ("conversation/send", async (HttpRequest request) => {
				var body = await ReadJson (request) as JsonObject;
				var user = store.UserOfAccessToken (body?["access_token"]?.GetValue<string> ());
				if (user == null)
					return Unauthorized ();
				string text = body ["body"]?.GetValue<string> ();
				var recipients = (body ["recipients"] as JsonArray ?? new JsonArray ()).Select (r => store.FindUser (r?.GetValue<string> ())).ToList ();
				if (string.IsNullOrWhiteSpace (text) || recipients.Count == 0)
					return Error (400, "A message needs a body and recipients.");
				if (recipients.Contains (null))
					return Error (404, "User not found.");
				var conversation = store.StartConversation (user.Id, recipients.Select (r => r.Id), text);
				NotifyMessage (store, conversation, user, text);
				return Results.Json (new { success = true, id = conversation.Id });
			});

			app.MapPost ("discuss/comment/{entity}", async (string entity, HttpRequest request) => {
				var body = await ReadJson (request) as JsonObject;
				var user = store.UserOfAccessToken (body?["access_token"]?.GetValue<string> ());
				if (user == null)
					return Unauthorized ();
				string text = body ["comment"]?.GetValue<string> ();
				if (string.IsNullOrWhiteSpace (text))
					return Error (400, "A comment needs text.");
				ConversationRow conversation = null;
				if (entity.StartsWith ("Conversation:")) {
					conversation = store.FindConversation (entity.Substring ("Conversation:".Length));
					if (conversation == null || !conversation.Participants.Split (',').Contains (user.Id))
						return Error (404, "Conversation not found.");
				} else if (!store.FeedEntityExists (entity))
					return Error (404, "Nothing to comment on.");
				store.AddComment (entity, user.Id, text);
				if (conversation != null)
					NotifyMessage (store, conversation, user, text);
				var comments = store.Comments (entity).Select (c => CommentJson (store, c)).ToList ();
				return Results.Json (new JsonObject {
					["success"] = true,
					["thread"] = new JsonObject {
						["_id"] = entity, ["id"] = entity, ["entity"] = entity,
						["lastComment"] = comments.Last ().DeepClone (), ["comments"] = new JsonArray (comments.ToArray ()),
					},
				});
			});

			app.MapGet ("notifications/viewed/{ids}", (string ids, HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				store.MarkNotificationsViewed (user.Id, ids.Split (',', StringSplitOptions.RemoveEmptyEntries));
				return Results.Json (new { success = true });
			});
		}

		/// <summary>A user's "first last" name, or "" for an unknown id.</summary>
		static string NameOf (Store store, string userId)
		{
			var user = store.FindUser (userId);
			return user == null ? "" : FollowUser (user) ["name"].GetValue<string> ();
		}

		/// <summary>A comment as CommentResponse and the feed's comments read it.</summary>
		static JsonNode CommentJson (Store store, CommentRow comment) => new JsonObject {
			["_id"] = comment.Id, ["id"] = comment.Id, ["userId"] = comment.UserId, ["name"] = NameOf (store, comment.UserId),
			["comment"] = comment.Text, ["commentDisplay"] = comment.Text,
			["time"] = DateTimeOffset.FromUnixTimeMilliseconds (comment.Time).UtcDateTime.ToString ("yyyy-MM-ddTHH:mm:ss.fffZ"),
		};

		/// <summary>Gives every participant but the sender an unviewed "message" notification of the text.</summary>
		static void NotifyMessage (Store store, ConversationRow conversation, UserRow sender, string text)
		{
			var meta = new JsonObject { ["user"] = new JsonObject { ["_id"] = sender.Id, ["username"] = sender.Username, ["name"] = FollowUser (sender) ["name"]?.DeepClone () } };
			foreach (var participant in conversation.Participants.Split (',').Where (p => p != sender.Id))
				store.AddNotification (participant, "message", text, "/messages/" + conversation.Id, meta.ToJsonString ());
		}
	}
}
