/*
 * DbAdapter is a lazily made singleton whose constructor makes sure the folder and the table
 * exist. After that, each call opens its own connection and disposes it with using, so no
 * connection stays open between calls. Goals are written by upsert and read back into GoalData
 * objects that the caller supplies.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using data;

// The game's local store of goal progress: a SQLite file in the data folder, one row (status, count) per goal id.
public class DbAdapter
{
    private static DbAdapter instance;

    private readonly string connectionString;

    private DbAdapter()
    {
        string folder = Application.persistentDataPath + "/goals";
        Directory.CreateDirectory(folder);
        connectionString = "Data Source=" + folder + "/goals.db";
        using (SqliteConnection connection = Open())
        {
            // IF NOT EXISTS lets the constructor run on every start without wiping rows that are
            // already stored.
            Command(connection, "CREATE TABLE IF NOT EXISTS goals (id INTEGER PRIMARY KEY, status INTEGER NOT NULL, cur_count INTEGER NOT NULL)").ExecuteNonQuery();
        }
    }

    public static DbAdapter GetInstance()
    {
        if (instance == null)
            instance = new DbAdapter();
        return instance;
    }

    public static void ClearInstance()
    {
        instance = null;
    }

    public void CreateOrUpdateGoal(GoalData goal)
    {
        using (SqliteConnection connection = Open())
        {
            // The upsert keeps one row per id: a new id inserts a row, and a known id overwrites
            // its status and count.
            SqliteCommand command = Command(connection, "INSERT INTO goals (id, status, cur_count) VALUES ($id, $status, $count) "
                + "ON CONFLICT(id) DO UPDATE SET status = excluded.status, cur_count = excluded.cur_count");
            command.Parameters.AddWithValue("$id", goal.Id);
            command.Parameters.AddWithValue("$status", goal.Status);
            command.Parameters.AddWithValue("$count", goal.CurCount);
            command.ExecuteNonQuery();
        }
    }

    // Gives each goal its stored status and count (a goal with no row keeps its own).
    public void ReadGoals(IList<GoalData> goals)
    {
        // The goals are indexed by id so that each stored row finds its goal in one lookup. With
        // duplicate ids, the last goal in the list wins and is the only one updated.
        Dictionary<int, GoalData> byId = new Dictionary<int, GoalData>();
        foreach (GoalData goal in goals)
            byId[goal.Id] = goal;
        using (SqliteConnection connection = Open())
        using (SqliteDataReader reader = Command(connection, "SELECT id, status, cur_count FROM goals").ExecuteReader())
        {
            GoalData goal;
            while (reader.Read())
            {
                // A row whose id matches no goal in the list is skipped.
                if (byId.TryGetValue(reader.GetInt32(0), out goal))
                {
                    goal.Status = reader.GetInt32(1);
                    goal.CurCount = reader.GetInt32(2);
                }
            }
        }
    }

    private SqliteConnection Open()
    {
        SqliteConnection connection = new SqliteConnection(connectionString);
        connection.Open();
        return connection;
    }

    private static SqliteCommand Command(SqliteConnection connection, string sql)
    {
        SqliteCommand command = connection.CreateCommand();
        command.CommandText = sql;
        return command;
    }
}
