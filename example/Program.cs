// 游戏的启动：搭场景，加上命令行里 NAME=LAYOUT 形式的关卡，跑帧，每行读一条玩家输入，打印玩家看到的东西；Quit 或输入结束时退出
using System;
using UnityEngine;

Game game = Game.Build();
foreach (string arg in args)
{
    // Each NAME=LAYOUT argument adds a level after the two built-in ones. Splitting stops at the
    // first =, and arguments without = are skipped.
    string[] level = arg.Split('=', 2);
    if (level.Length == 2)
        game.AddLevel(level[0], level[1]);
}
Console.Write(game.Show());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    game.Run(line);
    Console.Write(game.Show());
}
