rex:Rex:88.25
:Jo:95.75
