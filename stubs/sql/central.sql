-- Stand-in for the vendor's central directory and licence database (the one
-- FuncoesXm.RetornaConexaoClienteUso() reaches through the PONTO_CENTRAL_DB setting): the schema
-- of its three tables as the ClassesBD classes read and write them, and no rows. With no
-- customer in clientesuso every Premium activation is refused.

-- customer (CNPJ/CPF or subscriber e-mail) -> its own database; senha is ClsTripleDES text
CREATE TABLE IF NOT EXISTS `clientesuso` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `datacadastro` VARCHAR(50) NULL,
  `cnpj` VARCHAR(150) NULL,
  `razaosocial` VARCHAR(255) NULL,
  `nomebase` VARCHAR(100) NULL,
  `servidor` VARCHAR(255) NULL,
  `usuario` VARCHAR(100) NULL,
  `senha` VARCHAR(255) NULL,
  `tipouso` INT NOT NULL DEFAULT 0,
  `codservico` VARCHAR(20) NULL,
  `permiteativacao` INT NOT NULL DEFAULT 1,
  `mensagem` TEXT NULL,
  `qtd` VARCHAR(20) NULL,
  `tipobase` INT NOT NULL DEFAULT 2
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- store payments (positional INSERT in DadosAssinaturas.GravarNovoPagamentoAssinatura)
CREATE TABLE IF NOT EXISTS `assinaturas` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `datacadastro` DATETIME NULL,
  `nomeusuario` VARCHAR(255) NULL,
  `Success` TINYINT(1) NULL,
  `UserEmail` VARCHAR(255) NULL,
  `IdPagamento` VARCHAR(255) NULL,
  `DataPagamentoUTC` DATETIME NULL,
  `TokenPagamento` TEXT NULL,
  `IdProduto` VARCHAR(255) NULL,
  `codbase` INT NULL,
  `numeromeses` INT NULL,
  `hash` TEXT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- scripts and settings by code (linkupdate/versao; texto*/memo*)
CREATE TABLE IF NOT EXISTS `parametros` (
  `codigo` INT NOT NULL PRIMARY KEY,
  `linkupdate` TEXT NULL,
  `versao` VARCHAR(50) NULL,
  `texto01` VARCHAR(255) NULL,
  `texto02` VARCHAR(255) NULL,
  `texto03` VARCHAR(255) NULL,
  `texto04` VARCHAR(255) NULL,
  `texto05` VARCHAR(255) NULL,
  `texto06` VARCHAR(255) NULL,
  `memo01` TEXT NULL,
  `memo02` TEXT NULL,
  `memo03` TEXT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
