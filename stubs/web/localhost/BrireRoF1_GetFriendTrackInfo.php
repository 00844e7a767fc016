HarbourLoop:7:1001:Sam:alex.rally:81.05:9:2:Monoco
DesertRun:8:1001:Sam::0:0:0:Desert
