// 游戏的启动：搭场景，跑帧，每行读一条玩家输入，打印玩家看到的东西；Quit 或输入结束时退出
using System;
using UnityEngine;

Game game = Game.Build();
Console.Write(game.Show());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    game.Run(line);
    Console.Write(game.Show());
}
